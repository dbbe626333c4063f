using System.Threading.Tasks;
using System.Threading;
using System.Windows;

namespace SyviLix.Implements
{
    public interface ISigninService
    {
        /// <summary>
        /// When true, startup deactivates the global collection view around the framework update
        /// check.
        /// </summary>
        bool OpenWithSigninEnterprise { get; set; }

        /// <summary>
        /// Gate for sign-in, sign-out and mode switches (count 1): each of them waits on it and
        /// releases it once.
        /// </summary>
        SemaphoreSlim SigninSemaphore { get; set; }

        void LoginView();

        Task<int> Signin(string account, string password);

        Task<int> UidSignin(string uid, string password);

        void SocialSignin(string data);

        void Signout();

        void ForceSignout(string json);

        /// <summary>
        /// Completes with whether a signed-in user exists once the call returns.
        /// </summary>
        Task<bool> EnsureSignin();

        Task AutomaticallySignin();

        void RefreshAccount();

        /// <summary>
        /// Startup hooks this into the core as the bind-enterprise window builder, so the flag
        /// chooses personal (true) or enterprise.
        /// </summary>
        void ChangedSigninMode(bool personal);

        void OpenAndSigninEnterprise();
    }
}
