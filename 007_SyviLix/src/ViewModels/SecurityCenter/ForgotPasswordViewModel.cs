/*
 * Drives a password reset by phone: the user picks an area code, enters a number, requests a text
 * or voice captcha, then submits the code with a new password. Both captcha methods first ask
 * AccountSecurityCenterViewModel.CheckPhoneBound whether the number is bound under
 * GlobalInfo.UserToken, and only then call GetCaptcha. Confirm acts only when Type is 0. It
 * validates input locally before calling SetNewPassword, and on success it shows the application's
 * first window and closes this screen. Service failures are reported by showing the returned
 * message in a message box.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Utils.CountryCode;
using Newtonsoft.Json.Linq;
using Application = System.Windows.Application;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace SyviLix.ViewModels.SecurityCenter {
    /// <summary>
    /// The properties are plain auto-properties that raise no change notification, so values
    /// assigned in code are not pushed to the view.
    /// </summary>
    public class ForgotPasswordViewModel : Screen, IHandle<RiddlerToken> {
        /// <summary>
        /// 找回类型
        /// </summary>
        public int Type { get; set; }
        
        /// <summary>
        /// 国家区号集合
        /// </summary>
        public ObservableCollection<CountryCodeModel> CountryCodeCollections { get; set; }

        /// <summary>
        /// This is the selected area code. Its Code is passed to the bound check, the captcha
        /// request and the reset call, and a null selection stops each of them.
        /// </summary>
        public CountryCodeModel CountryCodes { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 验证码
        /// </summary>
        public string VerificationCode { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        public string Skip { get; set; }
        
        public string EmailSkip { get; set; }

        public ForgotPasswordViewModel() {
        }

        /// <summary>
        /// Sends a text captcha. The checks run in order: null phone number, null area code, then
        /// the remote bound check. An empty string passes the first check because only null is
        /// rejected.
        /// </summary>
        public async void GetVerification() {
            if (PhoneNumber is null) {
                MessageBox.Show(Application.Current.GetTranslate("手机号不能为空"));
                return;
            }
            if (CountryCodes == null) {
                MessageBox.Show(Application.Current.GetTranslate("区号不能为空"));
                return;
            }

            if (await AccountSecurityCenterViewModel.CheckPhoneBound(GlobalInfo.UserToken, null, PhoneNumber, CountryCodes.Code)) {
                // The captcha type is offset from Type by 5, so the default Type of 0 requests
                // type 5.
                var result = await UserAPIHelper.Auth.GetCaptcha(
                    new GetCaptchaArgs() {
                        PhoneNumber = PhoneNumber,
                        AreaCode = CountryCodes.Code,
                        Type = Type + 5
                    });
                // Success ends silently, and only a failed result shows the service message.
                if (!result.IsOk) {
                    MessageBox.Show(result.Message);
                    return;
                }
            } else {
                MessageBox.Show(Application.Current.GetTranslate("该手机号未经验证绑定到浏览器账户"));
            }
        }
        /// <summary>
        /// Follows the same checks and order as GetVerification, adding Method "voice" to the
        /// captcha request.
        /// </summary>
        public async void GetVoiceVerification() {
            if (PhoneNumber is null) {
                MessageBox.Show(Application.Current.GetTranslate("手机号不能为空"));
                return;
            }
            if (CountryCodes == null) {
                MessageBox.Show(Application.Current.GetTranslate("区号不能为空"));
                return;
            }

            if (await AccountSecurityCenterViewModel.CheckPhoneBound(GlobalInfo.UserToken, null, PhoneNumber, CountryCodes.Code)) {
                var result = await UserAPIHelper.Auth.GetCaptcha(
                    new GetCaptchaArgs() {
                        PhoneNumber = PhoneNumber,
                        AreaCode = CountryCodes.Code,
                        Method = "voice",
                        Type = Type + 5
                    }
                );
                if (!result.IsOk) {
                    MessageBox.Show(result.Message);
                    return;
                }
            } else {
                MessageBox.Show(Application.Current.GetTranslate("该手机号未经验证绑定到浏览器账户"));
            }
        }

        public void ViewAgreement() {
            
        }

        public void Complaint() {
            
        }

        /// <summary>
        /// Only Type 0 resets the password, and any other Type returns without feedback.
        /// </summary>
        public async void Confirm() {
            if (Type == 0) {
                // Requires at least six characters, so a five-character password such as abc12 is
                // rejected before any request is made.
                if (string.IsNullOrWhiteSpace(this.Password) || string.IsNullOrEmpty(this.Password) || this.Password.Length < 6) {
                    MessageBox.Show(Application.Current.GetTranslate("密码不合法"));
                    return;
                }

                if (string.IsNullOrWhiteSpace(this.VerificationCode) || string.IsNullOrEmpty(this.VerificationCode)) {
                    MessageBox.Show(Application.Current.GetTranslate("验证码不合法"));
                    return;
                }

                if (CountryCodes == null) {
                    MessageBox.Show(Application.Current.GetTranslate("区号不能为空"));
                    return;
                }
                // PhoneNumber is sent as entered, together with the code, the new password and the
                // selected area code.
                var SetPass = await UserAPIHelper.Auth.SetNewPassword(PhoneNumber, VerificationCode, Password, CountryCodes.Code);
                if (!SetPass.IsOk) {
                    MessageBox.Show(SetPass.Message);
                    return;
                }
                MessageBox.Show(Application.Current.GetTranslate("重置密码成功"));
                // Shows the window at index 0 of the application's window list before closing this
                // screen, so that window is visible again after a successful reset.
                App.Current.Windows[0].Show();
                this.TryCloseAsync();
            } else {
                return;
            }
        }

        public Task HandleAsync(RiddlerToken message, CancellationToken cancellationToken) {
            return Task.CompletedTask;
        }
    }
}
