/*
 * Binds an email address to the current user. A code is sent to the given address, then the
 * entered code is submitted with GlobalInfo.UserToken to complete the binding. Bound starts true
 * and is cleared once a code is sent, and a successful binding closes the screen.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using Application = System.Windows.Application;

namespace SyviLix.ViewModels.SecurityCenter {
    public class VerificationEmailViewModel : Screen, IHandle<RiddlerToken> {
        /// <summary>
        /// 是否验证完成内容
        /// </summary>
        public bool Bound { get; set; } = true;

        public string Email { get; set; }

        public string VerificationCode { get; set; }

        public string Skip { get; set; }

        /// <summary>
        /// Only the email is stored, and both the send and the binding requests use that address.
        /// </summary>
        public VerificationEmailViewModel(string email, string ticket) {
            Email = email;
        }

        public async void GetVerificationCode() {
            var result = await UserAPIHelper.Auth.SendEmailVerificationCode(this.Email, GlobalInfo.UserToken);
            if (!result.IsOk) {
                MessageBox.Show(result.Message);
                return;
            }
            // Cleared only after the send succeeds. Because this auto-property raises no change
            // notification, the view is not told of the new value.
            this.Bound = false;
        }

        public async void Confirm() {
            // Whitespace-only or missing codes are rejected locally, before the binding request.
            if (string.IsNullOrWhiteSpace(VerificationCode) || string.IsNullOrEmpty(VerificationCode)) {
                MessageBox.Show(Application.Current.GetTranslate("验证码不合法"));
                return;
            }

            var result = await UserAPIHelper.Auth.EmailBinding(Email, VerificationCode, GlobalInfo.UserToken);
            if (!result.IsOk) {
                MessageBox.Show(result.Message);
                return;
            }
            MessageBox.Show(Application.Current.GetTranslate("绑定邮箱成成功"));
            this.TryCloseAsync();
        }

        public Task HandleAsync(RiddlerToken message, CancellationToken cancellationToken) {
            return Task.CompletedTask;
        }
    }
}
