using System.Threading.Tasks;
using System.Threading;
using System.Windows;

namespace SyviLix.Implements
{
    public interface ISigninService
    {
        /// <summary>
        /// When true, the next account or uid sign-in then opens the enterprise sign-in, once.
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
        /// Switches the sign-in mode: personal (true) signs out and shows the account choice, false
        /// signs in the enterprise account again.
        /// </summary>
        void ChangedSigninMode(bool personal);

        void OpenAndSigninEnterprise();
    }
}
