/*
 * Wraps the token from the success callback in a RiddlerToken and opens a maximized window for it.
 */
using System.Windows;
using Caliburn.Micro;
using PelneZa;


namespace SyviLix.ViewModels
{
	public class RiddlerScript : BrowserViewScriptBase
	{
		public void success(string token, string authenticate)
		{
			RiddlerToken riddlerToken = new RiddlerToken(token);
			riddlerToken.OpenNewRalriLiaWindow(WindowState.Maximized);
		}
	}
}
