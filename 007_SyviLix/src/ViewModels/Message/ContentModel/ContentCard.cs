/*
 * Supplies titles and popups for system notification cards. CombinedTitle maps four card types to
 * fixed titles and gives every other type a generic system title. ViewAction opens a
 * feedback-style popup for feedback results and platform audit results, loading the record by Id
 * through OperationHelper, and does nothing for any other type.
 */
using SyviLix.Controllers;
using SyviLix.Models;
using SyviLix.ViewModels.Message.PopupModel;
using SyviLix.Views.Message.Popup;
using PelneZa;
using PelneZa.Enums;
using System;
using System.Linq;
using System.Windows.Controls;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class ContentCard : ConciseBase
    {
        /// <summary>
        /// Unlike CommentsCard, fromer is optional and comes after content, so it may be null.
        /// </summary>
        public ContentCard(DateTime time, int id, bool readed, bool process, CardType type, string content, FromerModel fromer = null, string extra = "") 
            : base(time, id, readed, process, type, fromer, content, extra)
        {
             
        }
        public override void CombinedTitle()
        {
            switch (Type)
            {
                case CardType.PlatformAuditResult:
                    Title = new TextBlock { Text = "审核通知" };
                    break;
                case CardType.ActivitySignUpdate:
                    Title = new TextBlock { Text = "报名状态更新" };
                    break;
                case CardType.AttRemind:
                    Title = new TextBlock { Text = "关注提醒" };
                    break;
                case CardType.SysRecommend:
                    Title = new TextBlock { Text = "系统信息订阅" };
                    break;
                default:
                    Title = new TextBlock { Text = "系统信息" };
                    break;
            }
        }

        public override void ViewAction()
        {
            switch (Type)
            {
                // Types other than these two fall through the switch and open nothing.
                case CardType.FeedBackResult:
                    {
                        var feedback = OperationHelper.ReadFeedback(Id);
                        var feedbackdatacarrier = new FeedBackCarrier(Id, feedback, DateTime.Now);
                        var vm = new SuggestFeedBackViewModel();
                        // Feedback results show the card's own Fromer, so a card built without a
                        // fromer throws here when opened.
                        vm.SetData(Fromer.Avatar, Fromer.Name, Displaytype(feedback.LogDate), feedback.Content);
                        vm.PicturesLink = feedback.UserUploadImages.ToList();
                        ViewManager.TryShowWindowOfPopUp<SuggestFeedBackView>(vm);
                        break;
                    }
                case CardType.PlatformAuditResult:
                    {
                        var reply = OperationHelper.ReadPlatformAduitResult(Id);
                        var datacarrier = new PlatformAduitResultCarrier(Id, reply, DateTime.Now);
                        // Uses the same attribution as feedback comment replies: an admin record
                        // gets the fixed administrator name and icon, and any other record gets
                        // the signed-in user's nickname and head image.
                        var item = new FromerModel
                        {
                            IsAdmin = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin,
                            Name = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin ? "管理员" : UserBasic.Instance.UserNikeName,
                            Avatar = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin ? Url.Combine(ApiAddress.Main, "Assets/icons/kf.jpg") : UserBasic.Instance.UserHeadImgUrl
                        };

                        var vm = new SuggestFeedBackViewModel();
                        // The audit popup reuses SuggestFeedBackViewModel and SuggestFeedBackView
                        // and passes only the content text and image links.
                        vm.SetData(item.Avatar, item.Name
                            , Displaytype(reply.LogDate), reply.Content);
                        vm.PicturesLink = reply.UserUploadImages.ToList();
                        ViewManager.TryShowWindowOfPopUp<SuggestFeedBackView>(vm);
                        break;
                    }
            }
        }
    }
}
