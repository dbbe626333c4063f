using Caliburn.Micro;
using SyviLix.Implements;
using System.Windows;

namespace SyviLix.ViewModels
{
	/// <summary>
	/// What the client does with a token the browser page hands over.
	/// </summary>
	public static class RiddlerTokenExtensions
	{
		/// <summary>
		/// The page has verified the user: the token sign-in takes that session, and the main
		/// window opens in the given state.
		/// </summary>
		public static void OpenNewRalriLiaWindow(this RiddlerToken riddlerToken, WindowState state)
		{
			IoC.Get<ISigninService>().SocialSignin(riddlerToken.Token);
			var shell = IoC.Get<ShellViewModel>();
			Execute.OnUIThread(async () =>
			{
				await shell.Show();
				if (shell.GetView() is Window window)
					window.WindowState = state;
			});
		}
	}
}
