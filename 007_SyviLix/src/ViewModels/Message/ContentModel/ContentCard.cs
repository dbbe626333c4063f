using SyviLix.Controllers;
using SyviLix.Models;
using SyviLix.ViewModels.Message.PopupModel;
using SyviLix.Views.Message.Popup;
using PelneZa;
using PelneZa.Enums;
using System;
using System.Linq;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// System notice card. Its title depends on MsgType, and it opens detail popups only for
    /// feedback results and platform audit results.
    /// </summary>
    public class ContentCard : ConciseBase
    {
        public ContentCard(DateTime time, int id, bool readed, bool process, CardType type, string content, FromerModel fromer = null, string extra = "") 
            : base(time, id, readed, process, type, fromer, content, extra)
        {
             
        }
        /// <summary>
        /// Types not listed here, including FeedBackResult, get the generic system title.
        /// </summary>
        public override void CombinedTitle()
        {
            switch (MsgType)
            {
                case CardType.PlatformAuditResult:
                    Title = "审核通知";
                    break;
                case CardType.ActivitySignUpdate:
                    Title = "报名状态更新";
                    break;
                case CardType.AttRemind:
                    Title = "关注提醒";
                    break;
                case CardType.SysRecommend:
                    Title = "系统信息订阅";
                    break;
                default:
                    Title = "系统信息";
                    break;
            }
        }

        public override void ViewAction()
        {
            switch (MsgType)
            {
                // Uses Fromer for avatar and name. The constructor defaults Fromer to null, so
                // feedback result cards must be given one.
                case CardType.FeedBackResult:
                    {
                        var feedback = OperationHelper.ReadFeedback(ID);
                        var feedbackdatacarrier = new FeedBackCarrier(ID, feedback, DateTime.Now);
                        var vm = new SuggestFeedBackViewModel();
                        vm.SetData(Fromer.Url, Fromer.Name, Displaytype(feedback.LogDate), feedback.Content);
                        vm.PicturesLink = feedback.UserUploadImages.ToList();
                        ViewManager.TryShowWindowOfPopUp<SuggestFeedBackView>(vm);
                        break;
                    }
                case CardType.PlatformAuditResult:
                    {
                        var reply = OperationHelper.ReadPlatformAduitResult(ID);
                        var datacarrier = new PlatformAduitResultCarrier(ID, reply, DateTime.Now);
                        // Same admin and user display rule as on comment cards: a fixed name and
                        // icon for admins, otherwise the signed-in user.
                        var item = new FromerModel
                        {
                            IsAdmin = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin,
                            Name = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin ? "管理员" : UserBasic.Instance.UserNikeName,
                            Url = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin ? PelneZa.Assist.CommonHelper.RalriLiaHostAssist(Caliburn.Micro.IoC.Get<IGlobalConfig>().HostUrl + "Assets/icons/kf.jpg") : UserBasic.Instance.UserHeadImgUrl
                        };

                        var vm = new SuggestFeedBackViewModel();
                        vm.SetData(item.Url, item.Name
                            , Displaytype(reply.LogDate), reply.Content);
                        vm.PicturesLink = reply.UserUploadImages.ToList();
                        ViewManager.TryShowWindowOfPopUp<SuggestFeedBackView>(vm);
                        break;
                    }
            }
        }
    }
}
