using Caliburn.Micro;
using Panorama.Tests;
using PelneZa;
using SyviLix.ViewModels.Message;
using SyviLix.ViewModels.MessageController;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    public class MessageTests
    {
        // The coupons view asks the user API for the list of its state when its view loads.
        [Fact]
        public async Task CouponsAreRequestedByStateAndBecomeCards()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":{\"page\":1,\"total\":1,\"list\":[{\"coupon_id\":5,\"coupon_title\":\"t\",\"coupon_status\":1,\"coupon_price\":8.5,\"coupon_end_time\":0}]}}"))
            {
                ApiAddress.User = server.Address;
                var vm = new CouponsViewModel { CurrentState = CouponsListState.Used };
                typeof(CouponsViewModel).GetMethod("OnViewLoaded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, new object[] { null });
                for (int i = 0; i < 50 && vm.Indeterminate; i++)
                    await Task.Delay(100);
                Assert.Equal("/api/user/coupons-list", server.Path);
                Assert.Contains("state=2", server.Body);
                var card = Assert.Single(vm.Coupons);
                Assert.Equal(5, card.Id);
                Assert.Equal(8.5, card.Price);
            }
        }

        // A published synopsis replaces the card of its type; one for a type not listed is dropped.
        [Fact]
        public async Task SynopsisMessageReplacesOnlyAListedCard()
        {
            GlobalInfo.Aggregator = new EventAggregator();
            var vm = new MessageViewModel();
            var cards = ICache.Instance.SynopsisCard;
            cards.Clear();
            cards.Add(new SynopsisViewModel { Type = SynopsisTypes.Coupons });
            int resets = 0;
            cards.CollectionChanged += (s, e) => resets++;

            var model = new SynopsisViewModel { Type = SynopsisTypes.Coupons, Remind = "3" };
            await vm.HandleAsync(new SynopsisModel { Type = SynopsisTypes.Coupons, Model = model }, default);
            await vm.HandleAsync(new SynopsisModel { Type = SynopsisTypes.MyDynamics, Model = new SynopsisViewModel() }, default);

            Assert.Same(model, Assert.Single(cards));
            Assert.Equal(1, resets);
        }
    }
}
