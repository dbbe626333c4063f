/*
 * Loads and shows the comments for one item identified by LLID, a page at a time. When the view
 * loads, the keyboard hook is added and InitData runs, which clears the list and fetches page one
 * through SearchData. Later pages load when ScrollViewer_OnScrollChanged finds the scroll bar near
 * the bottom, and a one-slot semaphore keeps those loads one at a time. Posting, liking and paging
 * in replies each call the web service, then update the shared Comments collection or the affected
 * CommentInfo in place.
 */
using Caliburn.Micro;
using FirstPage.Model;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace FirstPage.ViewModels
{
    public class DetailCommentViewModel : Screen
    {
        public DetailCommentViewModel(int llid)
        {
            LLID = llid;
        }

        protected override void OnViewLoaded(object view)
        {
            KeyboardHelper.AddKeyboardHook(this, view, Keyboard.CunstomGlobalKeyboard);

            InitData();
        }

        #region 评论业务

        public async void Comment(SendContentEventArgs a)
        {
            // A returned id of 0 means no comment was created, so nothing is added locally.
            int id = await FirstPageGlobalInfo.ReplyComment(a, null, LLID);
            if (id == 0)
            {
                return;
            }

            CommentInfo info = new CommentInfo
            {
                llid = LLID,
                id = id,
                content = a.TextContent,
                user = new CommentUser
                {
                    user_id = GlobalInfo.SigninData.user_id,
                    user_img = GlobalInfo.SigninData.user_img,
                    user_name = GlobalInfo.SigninData.user_name,
                },
                VM = this,
                imgs = new ObservableCollection<string>(a.Images)
            };
            // Inserting at index 0 puts the new comment at the top, ahead of the loaded pages,
            // without reloading them.
            Comments.Insert(0, info);
        }

        #region 点赞操作

        public async void DetailCommentLike(CommentInfo comment)
        {
            if (comment == null)
            {
                return;
            }

            WebResult result = await GlobalInfo.Web.PostAsync<WebResult>(RalriLia.Shared.Render.ResUrl.commentLike, new { ID = comment.id }, true);
            if (result == null || !result.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip("评论点赞失败，请稍后重试");
                return;
            }
            // The count and flag change only after the server accepts the toggle. For example, 5
            // likes with is_liked true become 4 with is_liked false.
            comment.like_count = comment.is_liked ? comment.like_count - 1 : comment.like_count + 1;
            comment.is_liked = !comment.is_liked;
        }

        public async void ShowAllReply(CommentInfo comment)
        {
            if (comment == null)
            {
                return;
            }

            // Asks for the page after the last one fetched for this comment, so the first call
            // requests page 1.
            var response = await GlobalInfo.Web.PostAsync<PelneZa.WebResult<FirstPage.Model.ReplyDetailInfo>>(RalriLia.Shared.Render.ResUrl.commentAnswersList, new { ID = comment.id, pageIndex = comment.pageIndex + 1 }, true);
            if (response == null || !response.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip("评论点赞失败，请稍后重试");
                return;
            }

            // An empty page means there are no more replies, so the show-all flag is cleared and
            // pageIndex stays unchanged.
            if (response.data.list.Count <= 0)
            {
                comment.IsShowAllReply = false;
                return;
            }

            comment.pageIndex++;
            response.data.list.ForEach(DealComment);
            foreach (var item in response.data.list)
            {
                // Replies already present, such as those that came with the comment list, are
                // skipped by id so none appear twice.
                if (!comment.child_comments.Any(o => o.id == item.id))
                {
                    comment.child_comments.Add(item);
                }
            }
        }

        #endregion

        #region 评论数据加载

        public async void InitData()
        {
            Comments.Clear();
            // Resetting to 0 lets SearchData's increment request page 1.
            PageNum = 0;
            await SearchData();
        }

        public async Task SearchData()
        {
            // PageNum advances before the request, whether or not the request succeeds.
            PageNum++;

            var response = await GlobalInfo.Web.PostAsync<PelneZa.WebResult<FirstPage.Model.CommentResult>>(ResUrl.commentList, new { LLID = LLID, pageIndex = PageNum }, true);
            if (response != null && response.IsOk)
            {
                // An empty page marks the end, which stops further scroll-triggered loads.
                IsBottom = response.data.list.Count == 0;
                CommentCount = response.data.comment_total;
                response.data.list.ForEach(DealFainaComment);
                CoreUtil.AddRange(Comments, response.data.list);
            }
        }

        public async void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Holding the semaphore while SearchData runs makes rapid scroll events wait. Without
            // it, several could read the same bottom position and request pages in overlapping
            // calls.
            await _searchSemlock.WaitAsync();

            if (comfirPage == 2)
            {
                _searchSemlock.Release();
                return;
            }

            if (IsBottom)
            {
                _searchSemlock.Release();
                return;
            }

            if (e.OriginalSource is System.Windows.Controls.ScrollViewer s && IsVerticalScrollBarAtButtom(s))
            {
                await SearchData();
            }

            _searchSemlock.Release();
        }

        /// <summary>
        /// 判断某一ScrollViewer是否垂直滚动结束
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsVerticalScrollBarAtButtom(ScrollViewer s)
        {
            bool result = false;
            double offset = s.VerticalOffset;
            // At offset 0, the view is treated as not at the bottom, even when the content fits.
            if (offset == 0) { return false; }
            double height = s.ExtentHeight;
            // Counts as the bottom within 100 units of the end. For example, extent 1000, viewport
            // 400 and offset 500 give 900 >= 900, which is true.
            if (offset + s.ViewportHeight >= height - 100)
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region 滚动加载下一页

        SemaphoreSlim _searchSemlock = new SemaphoreSlim(1, 1);

        #endregion

        #endregion

        public int LLID;
        public int PageNum;
        int i_CommentCount;
        public int CommentCount { get => i_CommentCount; set => Set(ref i_CommentCount, value); }
        public bool IsBottom;
        int comfirPage = 1;

        ObservableCollection<CommentInfo> i_Comments = new ObservableCollection<CommentInfo>();
        public ObservableCollection<CommentInfo> Comments { get => i_Comments; set => Set(ref i_Comments, value); }

        void DealComment(CommentInfo a)
        {
            a.VM = this;
            a.llid = LLID;
        }

        /// <summary>
        /// Prepares each top-level comment from the list so it can reach this view model and its
        /// LLID.
        /// </summary>
        void DealFainaComment(CommentInfo a)
        {
            a.VM = this;
            a.llid = LLID;

            // Only comments with more than 3 replies get the show-all option. A reply_count of 4
            // sets it, while 3 leaves it as received.
            if (a.reply_count > 3)
            {
                a.IsShowAllReply = true;
            }
            // Nested replies get the same VM and llid through DealComment, without the show-all
            // check.
            CoreUtil.ForEachEx(a.child_comments, DealComment);
        }
    }
}
