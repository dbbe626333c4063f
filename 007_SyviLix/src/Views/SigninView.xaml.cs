using Caliburn.Micro;
using SyviLix.Implements;
using System.Windows;

namespace SyviLix.Views
{
    /// <summary>
    /// The login view: signs in with account and password through the sign-in service and
    /// closes once signed in.
    /// </summary>
    public partial class SigninView : Window
    {
        public SigninView()
        {
            InitializeComponent();
        }

        private async void Signin_Click(object sender, RoutedEventArgs e)
        {
            var code = await IoC.Get<ISigninService>().Signin(Account.Text, Password.Password);
            if (code == StatusCode.NORMAL)
            {
                Close();
            }
        }
    }
}
