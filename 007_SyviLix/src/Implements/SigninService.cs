/*
 * Drives the client's sign-in lifecycle: account, UID, social and token sign-in, sign-out, forced
 * sign-out and switching between personal and enterprise modes. The account and UID sign-ins take
 * SigninSemaphore, check the network, set LoginType, call UserApi and pass the WebResult to
 * SinginStatusHandle. That handler picks its dialogs by LoginType, so the type must be set before
 * the request. Dialogs and views are sent to the UI thread through Execute.OnUIThread or the
 * dispatcher, because results arrive after ConfigureAwait(false), off the UI thread. A successful
 * result is applied by SignInUserLogin, and EnsureSignin then either shows the main layer or
 * leaves the login view open.
 */
using PelneZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using SyviLix.Dialogs;
using SyviLix.Views;
using Caliburn.Micro;
using Newtonsoft.Json.Linq;

namespace SyviLix.Implements
{
    public partial class SigninService : ISigninService
    {
        #region 变量定义
        /// <summary>
        /// The count of 1 lets only one sign-in, sign-out or mode change run at a time. Wait()
        /// blocks the calling thread rather than yielding, and the normal exit paths below release
        /// it by hand.
        /// </summary>
        public SemaphoreSlim SigninSemaphore { get; set; } = new(1);
        /// <summary>
        /// 企业端
        /// </summary>
        bool open_with_signin_enterprise_ = false;
        /// <summary>
        /// Reads false whenever LoginType is ALL_LOGIN, whatever was stored. This means the
        /// enterprise open after Signin and UidSignin is skipped in that state.
        /// </summary>
        public bool OpenWithSigninEnterprise
        {
            get 
            {
                if (LoginType == LoginType.ALL_LOGIN)
                    return false;
                return open_with_signin_enterprise_; 
            }
            set
            {
                open_with_signin_enterprise_ = value;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 登录窗口
        /// </summary>
        public void LoginView()
        {
            new SigninView()
                .ShowDialog();
        }
        /// <summary>
        /// 账号密码登录
        /// </summary>
        /// <param name="account">账号</param>
        /// <param name="password">密码</param>
        public async Task<int> Signin(string account, string password)
        {
            SigninSemaphore.Wait();
            // Kept in a field because SinginStatusHandle passes it to handleAccountPassword for
            // the INVALID and NO_EXIST results.
            this.account = account;

            // With no network a toast is shown and 0 is returned, the same value
            // SinginStatusHandle gives for a null result. The gate is released first, or later
            // sign-ins would block for good.
            if (!NetworkDetection(true))
            {
                NetworkDetectionToastAround();
                SigninSemaphore.Release();
                return 0;
            }

            // Set before the request because SinginStatusHandle reads it to choose between
            // personal and enterprise handling.
            LoginType = LoginType.PERSONAL;
            var req = UserApi.Signin(account, password);
            var result = await req.ConfigureAwait(false);

            var code = SinginStatusHandle(result);

            // Once the result has been handled, a requested enterprise open runs a single time and
            // the flag is cleared so the next sign-in does not repeat it.
            if (OpenWithSigninEnterprise)
            {
                OpenAndSigninEnterprise();

                OpenWithSigninEnterprise = false;
            }

            SigninSemaphore.Release();

            return code;
        }
        /// <summary>
        /// uid密码登录
        /// </summary>
        /// <param name="uid">uid</param>
        /// <param name="password">密码</param>
        public async Task<int> UidSignin(string uid, string password)
        {
            SigninSemaphore.Wait();

            if (!NetworkDetection(true))
            {
                NetworkDetectionToastAround();

                SigninSemaphore.Release();

                return 0;
            }

            // The login type is UID so the result is handled as a UID login rather than a personal
            // account login.
            LoginType = LoginType.UID;
            // The password goes through Md5Encrypt32 twice before it is sent.
            var req = UserApi.UidSignin(uid, EncryptHelp.Md5Encrypt32(EncryptHelp.Md5Encrypt32(password)));
            var result = await req.ConfigureAwait(false);

            var code = SinginStatusHandle(result);

            if (OpenWithSigninEnterprise)
            {
                OpenAndSigninEnterprise();

                OpenWithSigninEnterprise = false;
            }

            SigninSemaphore.Release();

            return code;
        }
        /// <summary>
        /// 社会登录
        /// </summary>
        public void SocialSignin(string data)
        {
            SigninSemaphore.Wait();

            // The callback data has signed in on the server; the token sign-in sends it as the token
            // and takes that session. The call is not awaited, so the gate is held only until it is issued.
            _ = TokenSignin(data);

            SigninSemaphore.Release();
        }
        /// <summary>
        /// 退出登录
        /// </summary>
        public async void Signout()
        {
            SigninSemaphore.Wait();

            // Task.Run wraps a call whose task is discarded, so the await waits only until the
            // request is started, not answered. FlushLayer then runs after the gate is released.
            await Task.Run(() =>
            {
                _ = UserApi.Signout();
            });

            SigninSemaphore.Release();

            FlushLayer();
        }
        /// <summary>
        /// 强制退出登录
        /// </summary>
        public void ForceSignout(string json)
        {
            try
            {
                // A bad payload throws and is swallowed by the empty catch, so no dialog is shown.
                var data = JObject.Parse(json);

                // The API is switched to the address the server names.
                ApiAddress.Main = (string)data["switch_url"];

                // Execute.OnUIThread builds the dialog on the UI thread whatever thread called
                // this, using the message field of the same payload.
                Execute.OnUIThread(() => new ModelDialog(null, StaticString.INFO, (string)data["message"], null, StaticString.OK).ShowDialog());

            }
            catch { }
        }
        /// <summary>
        /// 自动登录
        /// </summary>
        public async Task<bool> EnsureSignin()
        {
            // A signed-in user needs nothing more.
            if (!string.IsNullOrEmpty(GlobalInfo.UserToken))
            {
                return true;
            }

            // The kept token is tried first; without it the login view is shown.
            if (await TokenSignin().ConfigureAwait(false) != StatusCode.NORMAL)
            {
                OpenSelectDialog();
                // A sign-in through the dialog marks the first run done, as the start's first-run sign-in does.
                if (!string.IsNullOrEmpty(GlobalInfo.UserToken))
                {
                    SharedCore.Config.Set(SharedCore.SettingKeys.AppInitializtionKey, "1");
                    SharedCore.Config.Save();
                }
            }

            // Reached on both paths. It shows the main layer unless a SigninView is still open, so
            // a user who closed the login view without signing in still gets the layer.
            OpenStartManageOrSelectDialog();

            // True only if some path above left a user token.
            return !string.IsNullOrEmpty(GlobalInfo.UserToken);
        }
        /// <summary>
        /// 登录后自动处理
        /// </summary>
        public async Task AutomaticallySignin()
        {
            // Unlike EnsureSignin, a failed token sign-in shows nothing here.
            if (await TokenSignin().ConfigureAwait(false) == StatusCode.NORMAL)
            {
                OpenStartManage();
            }
        }
        /// <summary>
        /// 刷新账号信息
        /// </summary>
        public async void RefreshAccount()
        {
            // Any status other than NORMAL leaves the current account data as it was.
            var res = await UserApi.RefreshAccountData().ConfigureAwait(false);

            if (res.Code == StatusCode.NORMAL)
                SignInUserLogin(res);
        }
        /// <summary>
        /// 切换登录模式
        /// </summary>
        public async void ChangedSigninMode(bool personal)
        {
            // The gate is held across the awaited sign-out and the UI-thread call, so sign-ins
            // wait for the whole switch.
            SigninSemaphore.Wait();

            if (personal)
            {
                // Personal mode ends the current session before the account login view is shown on
                // the UI thread.
                await UserApi.Signout().ConfigureAwait(false);

                Execute.OnUIThread(() =>
                {
                    ShowSelectAccountLoginView(true);
                });
            }
            else
            {
                //重新登录企业账号
                FlushLayer(LoginType.UNIFIED_LOGIN);
            }

            SigninSemaphore.Release();
        }

        int SinginStatusHandle(WebResult result)
        {
            // A null result maps to 0, matching the callers' no-network return.
            if (result == null)
                return 0;

            // Without data, the code is returned with no dialog and no login applied, even when
            // the code is NORMAL.
            if (result.Data == null)
            {
                return result.Code;
            }

            // UID counts as personal. For example, a UID sign-in answered with EXIST and some data
            // gives personal true, so the multi-ascription dialog with the server message is shown
            // and EXIST is returned. An enterprise login answered with EXIST goes to
            // HandleLoginExist instead.
            var personal = LoginType == LoginType.PERSONAL || LoginType == LoginType.UID;

            switch (result.Code)
            {
                case StatusCode.NORMAL:
                    SignInUserLogin(result);
                    break;
                case StatusCode.EXIST:
                    if (personal)
                    {
                        ClientChangeToast(() => 
                        {
                            ModelDialog dialog = new(null, StaticString.LOGIN_MULTI_PERSONAL_ASCRIPTION_DESC, StaticString.LOGIN, result.Message);
                            _ = dialog.ShowDialog();
                        });
                    }
                    else
                    {
                        HandleLoginExist();
                    }
                    break;
                case StatusCode.EXPIRED:
                    // A personal expired account gets no handling here; only other login types go
                    // to HandleExpiredAsync.
                    if (personal)
                    {

                    }
                    else
                    {
                        HandleExpiredAsync();
                    }
                    break;
                case StatusCode.INVALID:
                    // Password and account errors both go through handleAccountPassword with the
                    // account stored by Signin, each with its own message pair and number.
                    handleAccountPassword
                    (
                        result.Code, 
                        account, 
                        StaticString.PASSWORD_ERROR, 
                        StaticString.CURRENT_ACCOUNT_PASSWORD_ERROR_APPEAR_PROTECTION_RULES, 
                        2
                    );
                    break;
                case StatusCode.NO_EXIST:
                    handleAccountPassword
                    (
                        result.Code,
                        account,
                        StaticString.ACCOUNT_EMAIL_ERROR,
                        StaticString.ACCOUNT_EMAIL_ERROR,
                        0
                    );
                    break;
                case StatusCode.BAN:
                    {
                        // Only a personal account gets the banned-account dialog.
                        if (personal)
                        {
                            ClientChangeToast(() =>
                            {
                                ModelDialog dialog = new(null, StaticString.INFO, StaticString.CURRENT_PERSONAL_ACCOUNT_BANNED, null, StaticString.OK);
                                _ = dialog.ShowDialog();
                            });
                        }
                        break;
                    }
                case StatusCode.HIGH_RISK_OF_SECRETS_EMAIL:
                {
                    // The server's own message is shown for this code, whatever the login type.
                    ClientChangeToast(() =>
                    {
                        ModelDialog dialog = new(null, StaticString.INFO, result.Message, null, StaticString.OK);
                        _ = dialog.ShowDialog();
                    });
                    break;
                }
                default:
                    break;
            }

            // Every non-null result with data returns its code, whether or not a case matched.
            return result.Code;
        }
        /// <summary>
        /// Unlike SinginStatusHandle, this reacts only to BAN and creates the dialog on the calling
        /// thread rather than through ClientChangeToast.
        /// </summary>
        void SigninStatusHandle(WebResult result)
        {
            if (result == null)
                return;

            switch (result.Code)
            {
                case StatusCode.BAN:
                    {
                        ModelDialog dialog = new(null, StaticString.INFO, StaticString.CURRENT_PERSONAL_ACCOUNT_BANNED, null, StaticString.OK);
                        _ = dialog.ShowDialog();
                        break;
                    }
                case StatusCode.EXPIRED: break;
                default:
                    break;
            }

        }
        /// <summary>
        /// 开始管理
        /// </summary>
        void OpenStartManage()
        {
            // The task from Flayer.Show is discarded, so callers go on without waiting for it.
            _ = Flayer.Show();
        }
        /// <summary>
        /// 开始管理
        /// </summary>
        void OpenStartManageOrSelectDialog()
        {
            // Skipped while a SigninView is open, so the main layer is not shown over the login
            // view.
            if (IsSelectDialogPopup())
                return;

            OpenStartManage();
        }
        /// <summary>
        /// Dispatcher.Invoke reads the window list on the UI thread and blocks until it answers, so
        /// this can be called from background threads.
        /// </summary>
        bool IsSelectDialogPopup() => Application.Current.Dispatcher.Invoke(() => Application.Current.Windows.OfType<SigninView>().Any());
        void OpenSelectDialog() 
        {
            // Stops a second login view from opening while one is already shown.
            if (IsSelectDialogPopup())
                return;

            // The view is created on the UI thread, so this can be called from a background thread.
            Execute.OnUIThread(LoginView);
        }
        /// <summary>
        /// 打开并登录企业
        /// </summary>
        public async void OpenAndSigninEnterprise()
        {
            // CheckLoginExistBlock runs on the thread pool. Only a true answer switches the layer
            // to ALL_LOGIN, which also makes OpenWithSigninEnterprise read false.
            var login_exist = await Task.Run(async () => 
            {
                return await CheckLoginExistBlock().ConfigureAwait(false);
            }).ConfigureAwait(false);

            if (login_exist)
            {
                FlushLayer(LoginType.ALL_LOGIN);
            }
        }

        void ClientChangeToast(Action notifyCallback) 
        {
            // Status handling runs after ConfigureAwait(false), off the UI thread, so dialog
            // callbacks reach the UI thread through here.
            Execute.OnUIThread(notifyCallback);
        }
        #endregion
    }
}
