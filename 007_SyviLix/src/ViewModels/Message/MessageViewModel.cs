/*
 * Hosts the child screens of the message area and keeps the shared synopsis card list in ICache in
 * step with two event sources. Published SynopsisModel messages replace the matching card in
 * place. Cart pushes from CardsController rebuild the shopping-cart cards with the new item count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using SyviLix.ViewModels.MessageController;
using PelneZa;
using Caliburn.Micro;

namespace SyviLix.ViewModels.Message
{
    public class MessageViewModel : Caliburn.Micro.Screen, IHandle<SynopsisModel>
    {
        private SynopsisViewModel synopsis;
        private SuggestFeedbackViewModel suggestFeedback;
        private MyDynamicsViewModel myDynamics;
        private CouponsViewModel coupons;
        private Screen content;

        public SynopsisViewModel Synopsis { get => synopsis; set => synopsis = value; }
        public SuggestFeedbackViewModel SuggestFeedback { get => suggestFeedback; set => suggestFeedback = value; }
        public MyDynamicsViewModel MyDynamics { get => myDynamics; set => myDynamics = value; }
        public CouponsViewModel Coupons { get => coupons; set => coupons = value; }
        public Screen ContentControl { get => content; set => content = value; }

        public MessageViewModel()
        {
            // Subscribing here means HandleAsync runs on whatever thread publishes the
            // SynopsisModel.
            ICache.EventAggregator.SubscribeOnPublishedThread(this);

            // On every cart push the synopsis is rebound to store carts, and the cart's item count
            // is sent as the reminder text.
            LightController.Get<CardsController>().PushCardEventHeap += (a, b) =>
            {
                var synopsis = LightController.Get<SynopsisController>();

                synopsis.BindingSynopsis(CardsType.StoreCarts);

                synopsis.PushMessageRemind(b.Items.Count.ToString(), CardsType.StoreCarts);

                // Existing shopping-cart cards are removed before the fresh ones are added, so
                // repeated pushes do not pile up duplicates.
                ICache.Instance.SynopsisCard.RemoveAll(a => a.Type is SynopsisTypes.MyShoppingCart);
                ICache.Instance.SynopsisCard.AddRange(synopsis.SelectorChildCards(SynopsisTypes.MyShoppingCart));
            };
        }
        /// <summary>
        /// Desktop必需
        /// </summary>
        public void DesktopTest()
        {
            IViewAware view = this.GetView() as IViewAware;
        }
        /// <summary>
        /// Raises a property-change notification for whatever property name the event supplies.
        /// </summary>
        private void Instance_Fired(object sender, string e) => this.NotifyOfPropertyChange(e);
        public Task HandleAsync(SynopsisModel message, System.Threading.CancellationToken cancellationToken)
        {
            // Only the first card with the same Type is replaced. If no card has that Type, the
            // message is dropped rather than added.
            var index = ICache.Instance.SynopsisCard.FindIndex(a => a.Type == message.Type);
            if (index >= 0)
            {
                ICache.Instance.SynopsisCard[index] = message.Model;
                // Replacing an element by index raises no change of its own, so a reset
                // notification is sent afterwards.
                ICache.Instance.SynopsisCard.NotifyKaClesReset();
            }
            return Task.CompletedTask;
        }
    }
}
