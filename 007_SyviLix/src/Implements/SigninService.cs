using KuWebHelper;
using KuWebHelper.Http;
using SyviLix.ViewModels.SecurityCenter;
using PelneZa;
using PelneZa.Crash;
using PelneZa.Models;
using PelneZa.Models.Authority;
using PelneZa.Service;
using PelneZa.Utils;
using PelneZa.Utils.CountryCode;
using PelneZa.Update;
using PelneZa.Utils.Signature;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using static SyviLix.Models.HomelogDialogHelper;
using SyviLix.Views.Dialogs;
using SyviLix.Views.Controls.HomeLog;
using SyviLix.Dialogs;
using SyviLix.Views.Controls;
using SyviLix.Views.SecurityCenter;
using SyviLix.Views;
using Caliburn.Micro;
using WinFormSys.Configs;
using SyviLix.Service;

namespace SyviLix.Implements
{
    public partial class SigninService : ISigninService
    {
        #region 变量定义
        /// <summary>
        /// Gate for every sign-in, sign-out and mode switch; the count of 1 lets only one such
        /// operation run at a time. Each path must call Release on every exit, or later sign-ins
        /// block forever.
        /// </summary>
        public SemaphoreSlim SigninSemaphore { get; set; } = new(1);
        /// <summary>
        /// 企业端
        /// </summary>
        bool open_with_signin_enterprise_ = false;
        /// <summary>
        /// Under ALL_LOGIN this always reads false, whatever was stored, so no follow-up enterprise
        /// sign-in is triggered in that mode.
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
            DialogHelper.CloseFreezeDialog();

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
            // Wait blocks the calling thread instead of awaiting, so a second sign-in started on
            // the UI thread freezes it until the first one releases.
            SigninSemaphore.Wait();

            if (!NetworkDetection(true))
            {
                NetworkDetectionToastAround();
                // The early return must release the gate itself, because no finally block does it.
                SigninSemaphore.Release();
                return 0;
            }

            var req = PelneZa.Service.SigninService.Instance.Signin(account, password, 
                new ExceptionSigninData() { ok = true, password = false });
            // ConfigureAwait(false) means everything after this point, including the enterprise
            // switch and the status dialogs, may run off the UI thread.
            var result = await req.ConfigureAwait(false);

            // The status is handled before the enterprise switch, so ban, expiry and password
            // dialogs come up first.
            var code = SinginStatusHandle(result);

            if (OpenWithSigninEnterprise)
            {
                OpenAndSigninEnterprise();

                // The flag is cleared after one use, so only the next sign-in opens the enterprise
                // side.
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

            Dictionary<string, object> dict = new()
            {
                { "uid",uid },
                { "password", MD5Utils.Encode(MD5Utils.Encode(password)) }
            };

            // The Hander is built with LoginType.UID so the request is tagged as a UID login
            // rather than a personal account login.
            var req = APIRepository.Post<PelneZa.Models.User>("Signin/Uid", dict, new Hander(false, LoginType.UID));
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

            // The call is synchronous here, so the gate is held only until it returns.
            PelneZa.Service.SigninService.Instance.SocialSignin(data);

            SigninSemaphore.Release();
        }
        /// <summary>
        /// 退出登录
        /// </summary>
        public async void Signout()
        {
            // async void: callers cannot await sign-out or observe its errors, and FlushLayer runs
            // only after the server call has been issued.
            SigninSemaphore.Wait();

            string url = "Signin/Signout?security=" + AccountHelper.SecurityCenter();

            await Task.Run(() =>
            {
                // The registration ID is appended inside the background task, so it is read when
                // the task runs, not when the method is entered.
                url += "&registrationID=" + JPushConfig.RegistrationID;
                // The request is discarded, so it is not awaited inside the task, and the gate may
                // be released before the server has answered.
                _ = new APIRepository().Request(url).Get();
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
                // The JSON string is converted implicitly to VSwitchUrlResult; a bad payload
                // throws and is swallowed by the empty catch, so no dialog is shown.
                PelneZa.Update.VSwitchUrlResult data = json;

                if (AccountHelper.IsSuperAdmin())
                {
                    // Only super admins also record the switch URL as the domain to sign out from.
                    PelneZa.Service.SigninService.Instance.new_signout_domain = data.switch_url;
                }

                LiuYunKuConfig.UpdateUrl = data.switch_url;
                GlobalUrl.Change(data.switch_url);

                App.ShowModalDialog(new ForceSignoutDialogView(data.message), 500, 88);

            }
            catch { }
        }
        /// <summary>
        /// 自动登录
        /// </summary>
        public async Task<bool> EnsureSignin()
        {
            //先检查是否已经平台登录了
            {
                // Platform token login is tried only when no user is signed in yet. If it
                // succeeds, the account selection view opens and the enterprise token checks below
                // are skipped.
                if (user_login_ == null)
                {
                    var login = await Task.Run(async () =>
                                               {
                                                   FlushProxyingManager.Handle();

                                                   SyviLix.Client.Component.UpdateProxyManager.ProxyingModel proxyData = null;

                                                   // Proxy credentials are applied only when a proxy is
                                                   // configured; otherwise proxyData stays null and the
                                                   // connection is made directly.
                                                   if (!SyviLix.Helper.LYKConfig.ProxingIsEmpty())
                                                   {
                                                       _ = SyviLix.Client.Component.UpdateProxyManager.Unblock(out proxyData
                                                               , SyviLix.Helper.LYKConfig.VPA_CONFIG_PROXING
                                                               , SyviLix.Helper.LYKConfig.VPA_CONFIG_PROXING_USERNAME
                                                               , SyviLix.Helper.LYKConfig.VPA_CONFIG_PROXING_PASSWORD);
                                                   }


                                                   return await PelneZa.Update.AutomaticallySigninAblock.ConnectLogin(TokenConfig.Token, proxyData).ConfigureAwait(false);
                                               }).ConfigureAwait(false);    
                    if (login)
                    {
                        OpenSelectDialog();

                        return true;
                    }
                }
            }
            // The stored tokens are reloaded before validity is checked, so the checks see current
            // values.
            LLTokenConfig.Refrsh();

            //检查是否企业登录

            var active = LLTokenConfig.MaterialValid();
            var personal = LLTokenConfig.PersonalValid();

            // Unified login never falls back to the personal token, even when that token is valid.
            if (LoginType == LoginType.UNIFIED_LOGIN)
            {
                personal = false;
            }

            // An active enterprise token takes priority over a valid personal token; only one of
            // the two paths runs.
            if (active)
            {
                await Task.Run(() =>
                {
                    LLTokenConfig.FlushAdaptationMode();
                });
            }
            else if (personal)
            {
                await Task.Run(async () =>
                {
                    await PelneZa.Service.SigninService.Instance.Signin(LLTokenConfig.Personal.account, null, new ExceptionSigninData()
                    {
                        data = LLTokenConfig.PersonalItem,
                        ok = true,
                        password = false
                    }).ConfigureAwait(false);
                });
            }

            DialogHelper.CloseFreezeDialog();

            OpenStartManageOrSelectDialog();

            // True only for an active enterprise token; a personal sign-in from stored data still
            // returns false.
            return active;
        }
        /// <summary>
        /// 登录后自动处理
        /// </summary>
        public async void AutomaticallySignin()
        {
            var active = await Task.Run(async () =>
            {
                FlushProxyingManager.Handle();

                SyviLix.Client.Component.UpdateProxyManager.ProxyingModel proxyData = null;

                if (!SyviLix.Helper.LYKConfig.ProxingIsEmpty())
                {
                    _ = SyviLix.Client.Component.UpdateProxyManager.Unblock(out proxyData
                            , SyviLix.Helper.LYKConfig.VPA_CONFIG_PROXING
                            , SyviLix.Helper.LYKConfig.VPA_CONFIG_PROXING_USERNAME
                            , SyviLix.Helper.LYKConfig.VPA_CONFIG_PROXING_PASSWORD);
                }

                // The literal 2 is passed through to Connect as the stored material token's
                // argument.
                return await PelneZa.Update.AutomaticallySigninAblock.Connect(LLTokenConfig.MaterialToken, 2, proxyData).ConfigureAwait(false);
            }).ConfigureAwait(false);

            if (active)
            {
                OpenStartManage();
            }
        }
        /// <summary>
        /// 刷新账号信息
        /// </summary>
        public async void RefreshAccount()
        {
            var res = await APIRequestService.CurrentUser().Query().ConfigureAwait(false);

            if (res.Code == StatusCode.NORMAL)
                App.Instance.SignInUserLogin(res.Data, false, 0);
        }
        /// <summary>
        /// 切换登录模式
        /// </summary>
        public async void ChangedSigninMode(bool personal)
        {
            // The gate is held across the awaits below; any exception skips the Release and leaves
            // later sign-ins blocked.
            SigninSemaphore.Wait();

            if (personal)
            {
                await PelneZa.Service.SigninService.Instance.Signout().ConfigureAwait(false);

                // The view is created on the UI thread because the previous await resumed on a
                // background thread.
                Execute.OnUIThread(() =>
                {
                    ShowSelectAccountLoginView(true);
                });
            }
            else
            {
                //重新登录企业账号
                await Task.Run(() =>
                {
                    LLTokenConfig.FlushAdaptationMode();
                });

                FlushLayer(LoginType.UNIFIED_LOGIN);
            }

            SigninSemaphore.Release();
        }

        int SinginStatusHandle(WebResult result)
        {
            // A null result maps to 0, the same code the network check returns on failure.
            if (result == null)
                return 0;

            if (result.Data == null)
            {
                // Without user data only the code is passed back; no dialog is shown because the
                // login type cannot be read.
                return result.Code;
            }

            // PERSONAL and UID both count as personal accounts for the EXIST and EXPIRED cases.
            var personal = result.Data.LLTokenData.type == LoginType.PERSONAL || result.Data.LLTokenData.type == LoginType.UID;

            switch (result.Code)
            {
                case StatusCode.EXIST:
                    if (personal)
                    {
                        ClientChangeToast(() => 
                        {
                            SyviLix.Dialogs.ModelDialog dialog = new(null, StaticString.LOGIN_MULTI_PERSONAL_ASCRIPTION_DESC, StaticString.LOGIN, result.Message);
                            _ = dialog.ShowDialog();
                        });
                    }
                    else
                    {
                        HandleLoginExist();
                    }
                    break;
                case StatusCode.EXPIRED:
                    // An expired personal account gets no dialog; only non-personal accounts are
                    // handled.
                    if (personal)
                    {

                    }
                    else
                    {
                        HandleExpiredAsync();
                    }
                    break;
                case StatusCode.INVALID:
                    // The trailing numbers 2 and 0 distinguish the wrong-password case from the
                    // unknown-account case.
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
                        var data = result.Data;

                        // A missing token type is treated as PERSONAL, so the banned-account
                        // dialog still shows. The blocked state is set for every ban, personal or
                        // not.
                        if (TokenHelper.IsPersonalValid(data?.LLTokenData?.type ?? LoginType.PERSONAL))
                        {
                            ClientChangeToast(() =>
                            {
                                ModelDialog dialog = new(null, StaticString.INFO, StaticString.CURRENT_PERSONAL_ACCOUNT_BANNED, null, StaticString.OK);
                                _ = dialog.ShowDialog();
                            });
                        }

                        PelneZa.Update.CrashManager.Server_State_Blocked(true);
                        break;
                    }
                case StatusCode.HIGH_RISK_OF_SECRETS_EMAIL:
                {
                    ClientChangeToast(() =>
                    {
                        // This reads result.Data, which is known to be non-null because of the
                        // check above.
                        SigninHighRiskMailDialogView dialog = new(null, StaticString.INFO, result.Data.high_risk_email_des, null, StaticString.OK);
                        _ = dialog.ShowDialog();
                    });
                    break;
                }
                default:
                    break;
            }

            return result.Code;
        }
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

                        PelneZa.Update.CrashManager.Server_State_Blocked(true);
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
            DialogHelper.CloseFreezeDialog();
            Flayer.Show();
        }
        /// <summary>
        /// 开始管理
        /// </summary>
        void OpenStartManageOrSelectDialog()
        {
            // Start-manage is skipped while a selection view or window is already showing, so two
            // views are never open at once.
            if (IsSelectDialogPopup())
                return;

            OpenStartManage();
        }
        bool IsSelectDialogPopup() => SyviLix.Service.ClientManagerService.IsPopupedSelectView || SyviLix.Service.ClientManagerService.IsPopupSelectWindow;
        void OpenSelectDialog() 
        {
            if (IsSelectDialogPopup())
                return;

            // The view is created through the invoke service, so this can be called from a
            // background thread.
            _ = InvokeService.BeginInvokeDelegate(() =>
            {
                SyviLix.ViewModels.AccountSelectViewModel model = new();
                model.ConfigSwitchAccountCustom(true, autoClosed: false);
                model.ShowView();
            });
        }
        /// <summary>
        /// 打开并登录企业
        /// </summary>
        public async void OpenAndSigninEnterprise()
        {
            var login_exist = await Task.Run(async () => 
            {
                LLTokenConfig.FlushAdaptationMode();

                return await CheckLoginExistBlock().ConfigureAwait(false);
            }).ConfigureAwait(false);

            // ALL_LOGIN is applied only when the existence check passes; otherwise the layer is
            // left as it was.
            if (login_exist)
            {
                FlushLayer(LoginType.ALL_LOGIN);
            }
        }

        void ClientChangeToast(Action notifyCallback) 
        {
            // The callback is handed to the toast manager, which decides when the dialog appears
            // relative to hiding the sign-in toast.
            ToastManage.HideSigninClientLogin(notifyCallback);
        }
        #endregion
    }
}
