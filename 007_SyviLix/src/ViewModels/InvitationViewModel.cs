/*
 * Backs an invitation-code dialog. The view binds InvitationCode, and Commit sends that code to
 * the server. Whatever the outcome, Commit closes the dialog through Close and then shows a
 * bottom-left tip. Invited starts true and is the only state that Close changes.
 */
using Caliburn.Micro;
using SyviLix.ViewModels.Message.ContentModel;
using PelneZa;
using System;

namespace SyviLix.ViewModels
{
    public class InvitationViewModel : Screen
    {
        /// <summary>
        /// 消息框是否显示
        /// </summary>
        public bool Invited { get; set; } = true;

        public string InvitationCode { get; set; }

        public string Title { get; set; }

        public InvitationViewModel()
        {
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        public void Close()
        {
            // This only flips the flag. Commit calls it before showing its tip, on both success
            // and failure.
            Invited = false;
        }

        /// <summary>
        /// 提交邀请
        /// </summary>
        public async void Commit()
        {
            var result = await GlobalInfo.Web.GetAsync<WebResult>($"app/accounts/invitation/{InvitationCode}", null);

            if (result.IsOk)
            {
                Close();
                // The notice object only supplies Title and Content to the tip text, which are
                // joined by a full-width colon; its State and Time are not read here.
                LocalNotice localNotice = new LocalNotice() { Content = "提交成功，请登录！", State = SyviLix.Enums.NoticeState.提示, Time = DateTime.Now, Title = "成功" };
                GlobalInfo.Tip.ShowBottomLeftTip(localNotice.Title + "：" + localNotice.Content);
            }
            else
            {
                Close();
                LocalNotice localNotice = new LocalNotice() { Content = result.Message, State = SyviLix.Enums.NoticeState.错误, Time = DateTime.Now, Title = "邀请码错误" };
                GlobalInfo.Tip.ShowBottomLeftTip(localNotice.Title + "：" + localNotice.Content);
            }
        }
    }
}
