/*
 * Routes the welcome screen's two actions. HomePage notifies GlobalInfo.Service, then passes the
 * request to the first matching open window in a fixed priority order. Registered stores the login
 * type, picks a sign-in mode from it, and then shows the login view. The property writes must stay
 * ahead of the read in the switch.
 */
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using SyviLix.Implements;
using SyviLix.Views;
using SyviLix.Views.Container;
using SyviLix.Views.User;
using PelneZa;
using PelneZa.Properties;

namespace SyviLix.ViewModels
{
	public class NotregisteredEnterpriseWelcomeViewModel : Screen
	{
		public void HomePage()
		{
			GlobalInfo.Service.Invoke("【MENU】SCREEN", AppType.HomePage);

			// Only the first match handles the request. For example, with the goods window hidden
			// and the cart visible, CartDecorator.HomePage runs and no later check is made.
			if (!(GoodsDecorator.Instance != null && GoodsDecorator.Instance.IsVisible))
			{
				if (!(CartDecorator.Instance != null && CartDecorator.Instance.IsVisible))
				{
					if (!(CommonDecorator.Instance != null && CommonDecorator.Instance.IsVisible))
					{
						// From here on, an existing Instance counts even if it is not visible.
						if (!(AccountSecureSettings.Instance != null))
						{
							if (!(PreferencesSettings.Instance != null))
							{
								if (!(AccountInformation.Instance != null))
								{
									if (!(AboutUsViewModel.Instance != null))
									{
										if (!(WidgetManagerViewModel.Instance != null))
										{
											if (!(RegisterdEnterpriseApplyViewModel.Instance != null))
											{
												// Reached only when none of the nine checks matched;
												// closes the first open SigninView, if there is one.
												Application.Current.Windows.OfType<SigninView>().FirstOrDefault()?.Close();
											}
											else
											{
												RegisterdEnterpriseApplyViewModel.Instance.HomePage();
											}
										}
										else
										{
											WidgetManagerViewModel.Instance.HomePage();
										}
									}
									else
									{
										AboutUsViewModel.Instance.HomePage();
									}
								}
								else
								{
									AccountInformation.Instance.HomePage();
								}
							}
							else
							{
								// Unlike the other branches, this one minimizes the preferences
								// window instead of asking it to go home.
								PreferencesSettings.Instance.WindowState = WindowState.Minimized;
							}
						}
						else
						{
							AccountSecureSettings.Instance.HomePage();
						}
					}
					else
					{
						CommonDecorator.Instance.HomePage();
					}
				}
				else
				{
					CartDecorator.Instance.HomePage();
				}
			}
			else
			{
				GoodsDecorator.Instance.HomePage();
			}
		}

		public void Registered()
		{
			// Sets the login type to 2 just before reading it back, so the switch picks the
			// enterprise branch when 2 is LoginType.UNIFIED_LOGIN.
			Application.Current.Properties.Regenerate((int)StringToken.ApplicationSettings_RegLoad, 1);
			Application.Current.Properties.Regenerate((int)StringToken.Login_Type, 2);

			switch ((LoginType)Application.Current.Properties.ReduceTo((int)StringToken.Login_Type))
			{
				case LoginType.PERSONAL:
					IoC.Get<ISigninService>().ChangedSigninMode(true);
					break;
				case LoginType.UNIFIED_LOGIN:
					IoC.Get<ISigninService>().ChangedSigninMode(false);
					break;
			}

			// Runs after the switch whatever the login type, so a value that matches neither case
			// leaves the sign-in mode as it was.
			IoC.Get<ISigninService>().LoginView();
		}
	}
}
