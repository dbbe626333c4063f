/*
 * Shows the current user's activity items page by page. A load fetches the page held in
 * currentPage from ICache and enriches each item with collect, praise or comment data, depending
 * on its type. Each item becomes a card that is appended to Messages, and a single MoreCards entry
 * is kept at the end. Wheel scrolling at the top or bottom of the viewer moves currentPage down or
 * up and loads again. Cards are appended, and nothing in this class clears Messages.
 */
using Caliburn.Micro;
using PelneZa.Extensions;
using SyviLix.ViewModels.Message.ContentModel;
using SyviLix.ViewModels.MessageController;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 我的动态
    /// </summary>
    public class MyDynamicsViewModel : Screen
    {
        /// <summary>
        /// The page number sent to ICache. It starts at 1, and the wheel handler never lowers it
        /// below 1.
        /// </summary>
        private int currentPage = 1;
        private double offset = 1.0;
        /// <summary>
        /// Count of items returned by the last fetch. Going back a page is only allowed when this
        /// exceeds 20.
        /// </summary>
        private int totalCards = 0;
        /// <summary>
        /// Supplied by ScrollViewerChagned. It is used only when a push asks to scroll to the
        /// bottom.
        /// </summary>
        private ScrollViewer scrollViewer;
        /// <summary>
        /// The trailing "more" entry currently in Messages. It is removed before each new card so
        /// that exactly one stays last.
        /// </summary>
        private MoreCards more;
        private bool indeterminate;
        private IObservableCollection<IChildCards> messages;

        public bool Indeterminate { get => indeterminate; set => indeterminate = value; }
        public IObservableCollection<IChildCards> Messages { get => messages; set => messages = value; }

        public MyDynamicsViewModel()
        {
            Messages = new BindableCollection<IChildCards>();
        }

        /// <summary>
        /// The first load runs on a thread-pool task, using whatever page currentPage holds at that
        /// point.
        /// </summary>
        protected override void OnViewLoaded(object view) => Task.Run(() => LoadedData());

        /// <summary>
        /// 动态数据加载完成事件
        /// </summary>
        public async void LoadedData(bool toBottom = false)
        {
            Indeterminate = true;

            // A null result pushes nothing, and totalCards keeps its earlier value.
            var res = await ICache.GetItemDynamics(CurrentUsers.ShowInformation.PersonUid, page: currentPage);
            if (res.IsNotNull())
            {
                totalCards = res.Count;

                // PushDynamicsData starts a task and returns at once, so the busy flag below is
                // cleared while cards are still being added.
                PushDynamicsData(res, toBottom: toBottom);
            }
            Indeterminate = false;
        }
        /// <summary>
        /// 推送网络动态数据
        /// </summary>
        public void PushDynamicsData() => LoadedData();
        /// <summary>
        /// Items are handled one at a time. Each lookup is awaited before the next item starts, so
        /// cards are added in the order the list gives.
        /// </summary>
        private void PushDynamicsData(List<Entities.DynamicData> dynamics, bool toBottom = false) => Task.Run(async () =>
        {

            foreach (var item in dynamics)
            {
                PelneZa.WebResult<PelneZa.Models.Api.CollectCardsData>? collectCards = null;
                PelneZa.WebResult<PelneZa.Models.Api.PraiseCardData>? praiseCards = null;
                PelneZa.WebResult<PelneZa.Models.Api.CommentData>? commentCards = null;

                try
                {
                    // Albums, base images and threads query their collect state. Praise items
                    // query their praise cards. Other types leave both results null.
                    if (item.Type is Entities.DynamicsTypes.CommunityAlbum
                        or
                        Entities.DynamicsTypes.CommunityBaseImage
                        or
                        Entities.DynamicsTypes.CommunityThread)
                    {
                        collectCards = await ICache.GetIsCollectCard(item.Type, item.ID);
                    }
                    else if (item.Type is Entities.DynamicsTypes.Praise)
                    {
                        praiseCards = await ICache.GetItemPraiseCards(item.ID);
                    }

                    // Comment items look up their comment by the source's FID and ID.
                    if (item.Type is Entities.DynamicsTypes.CommunityComment)
                    {
                        commentCards = await ICache.GetItemComment(item.Source.FID, item.Source.ID);
                    }

                    cIComment comment = null;

                    if (item.Type is Entities.DynamicsTypes.CommunityComment)
                    {
                        // A comment is only built when the lookup succeeded. It is paired with the
                        // current user's avatar through WebImageControls.Item200.
                        if (commentCards is { Success: true, Data: var data })
                        {
                            comment = new cIComment(data,
                                img: SyviLix.ViewModels.Message.ContentModel.WebImageControls.Item200(CurrentUsers.ShowInformation.UserAvatar));
                        }
                    }
                    Controls.UserIntactCards source = null;

                    if (item.Source.IsNotNull())
                    {
                        // A source card is built only for items with a source. The collect and
                        // praise data may still be null here.
                        source = new Controls.UserIntactCards(item.Source, collectCards?.Data, praiseCards?.Data)
                        {

                        };
                    }
                    var card = new cIBodyCards(item, source, comment, praiseCards?.Data);

                    await ScreenExtensions.TryPropertyChangedAsync(Messages, async () =>
                    {
                        // The old MoreCards is removed and a new one is appended after the card.
                        // The new one's click calls LoadedData, which fetches whatever currentPage
                        // holds.
                        if (more != null)
                            Messages.Remove(more);

                        Messages.Add(card);
                        Messages.Add(more = new MoreCards());
                        more.OnClickEvent += () => LoadedData();
                    });
                }
                catch (Exception e) { ICache.Instance.Logger.Error(e); }
            }
            if (toBottom == false)
                return;
            await scrollViewer.OffsetOfDownAsync();
        });

        /// <summary>
        /// 推送本地数据
        /// </summary>
        private void PushSelfDynamicsData()
        {
            var cards = LightController.Get<DynamicsAllController>().GetCacheApplication(SyviLix.ViewModels.Entities.DynamicsTypes.Self);
        }
        /// <summary>
        /// 本动态视图事件触发接收
        /// </summary>
        public void MyDynamicsScroll(ScrollViewer scrollViewer, MouseWheelEventArgs e)
        {
            // Positive Delta is wheel-up. Only wheel movement at the very top or the very bottom
            // changes the page.
            if (e.Delta == 0)
                return;

            var off = scrollViewer.ExtentHeight - scrollViewer.ViewportHeight;

            var v = scrollViewer.VerticalOffset;

            // Example: on page 3 with 25 items in the last fetch, wheeling up at offset 0 loads
            // page 2. On page 1 the check below returns without loading.
            if (this.totalCards > 20 && e.Delta > 0 && v == 0)
            {
                if ((currentPage - 1) == 0)
                    return;

                currentPage--;

                LoadedData();
            }
            else if (e.Delta < 0 && v == off)
            {
                currentPage++;

                LoadedData();
            }
        }
        /// <summary>
        /// ScrollViewer变更事件接收
        /// </summary>
        public void ScrollViewerChagned(ScrollViewer scrollViewer) => Task.Run(() =>
        {
            this.scrollViewer = scrollViewer;
        });
        private ChildItem FindChild<ChildItem>(DependencyObject obj) where ChildItem : DependencyObject
        {
            return default;
        }
    }
}
