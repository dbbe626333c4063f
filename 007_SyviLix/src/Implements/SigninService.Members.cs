using Caliburn.Micro;
using Newtonsoft.Json.Linq;
using PelneZa;
using PelneZa.ViewModels.UserViewModels;
using SyviLix.Dialogs;
using SyviLix.SharedCore;
using SyviLix.ViewModels;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace SyviLix.Implements
{
    /// <summary>
    /// The members SigninService's sign-in flow uses: the account API, the current login type,
    /// the signed-in user, the main layer and the status dialogs.
    /// </summary>
    public partial class SigninService
    {
        /// <summary>
        /// The account API every sign-in, sign-out and refresh goes through.
        /// </summary>
        readonly PersonalUserApi UserApi = new PersonalUserApi();

        /// <summary>
        /// The kind of the current (or last tried) sign-in.
        /// </summary>
        public LoginType LoginType { get; set; } = LoginType.PERSONAL;

        /// <summary>
        /// The account of the last account sign-in, shown in its error dialogs.
        /// </summary>
        string account;

        /// <summary>
        /// The main layer: the shell.
        /// </summary>
        ShellViewModel Flayer => IoC.Get<ShellViewModel>();

        bool NetworkDetection(bool required) => !required || NetworkInterface.GetIsNetworkAvailable();

        void NetworkDetectionToastAround() => IoC.Get<IMgTip>().ShowCenterTopTip(StaticString.NETWORK_ERROR);

        /// <summary>
        /// Takes the signed-in user and token from a successful sign-in.
        /// </summary>
        void SignInUserLogin(WebResult result)
        {
            if (result.Data == null)
                return;
            var data = JToken.FromObject(result.Data);
            GlobalInfo.UserInfo = data.ToObject<UserViewModel>();
            GlobalInfo.SigninData = data.ToObject<SigninData>();
            GlobalInfo.UserToken = result.token ?? GlobalInfo.UserInfo.token;
            Config.Set(SettingKeys.TokenKey, GlobalInfo.UserToken);
            Config.Save();
        }

        /// <summary>
        /// Token sign-in with the token given, else the one kept from the last sign-in; returns
        /// the status code (0 when there is no token). As PersonalUserApi.TokenSignin, the request
        /// is sent only while no login data is stored; the token goes as its "token" parameter,
        /// because GlobalInfo.UserToken may be set only for a signed-in user.
        /// </summary>
        public async Task<int> TokenSignin(string token = null)
        {
            token ??= Config.Get(SettingKeys.TokenKey);
            if (string.IsNullOrEmpty(token) || Setting.GetLgoinData() != null)
                return 0;
            return SinginStatusHandle(await UserApi.Request("/api/user/token-signin", ("token", token)).ConfigureAwait(false));
        }

        void handleAccountPassword(int code, string account, string title, string description, int kind)
        {
            ClientChangeToast(() => new ModelDialog(null, title, description, account, StaticString.OK).ShowDialog());
        }

        void HandleLoginExist()
        {
            ClientChangeToast(() => new ModelDialog(null, StaticString.INFO, StaticString.LOGIN_EXIST, null, StaticString.OK).ShowDialog());
        }

        void HandleExpiredAsync()
        {
            ClientChangeToast(() => new ModelDialog(null, StaticString.INFO, StaticString.ACCOUNT_EXPIRED, null, StaticString.OK).ShowDialog());
        }

        /// <summary>
        /// Switches to the login type and shows the main layer to a signed-in user.
        /// </summary>
        void FlushLayer(LoginType type)
        {
            LoginType = type;
            FlushLayer();
        }

        void FlushLayer()
        {
            if (!string.IsNullOrEmpty(GlobalInfo.UserToken))
            {
                OpenStartManage();
            }
        }

        void ShowSelectAccountLoginView(bool personal)
        {
            LoginType = personal ? LoginType.PERSONAL : LoginType.UNIFIED_LOGIN;
            LoginView();
        }

        async Task<bool> CheckLoginExistBlock()
        {
            return await TokenSignin().ConfigureAwait(false) == StatusCode.NORMAL;
        }
    }
}
