/*
 * Shows tips and dialogs, first passing each message through a table that AddReplaceMsg fills, so
 * a registered text is shown as its replacement. The three tip methods show a TipMessageBox owned
 * by GlobalInfo.MainWindow unless ShowCenterTip is given an owner, while ShowDialog uses
 * MainMessageBox and hands its owner on as given. Login checks go to the ISigninService resolved
 * from IoC.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using PelneZa;
using SyviLix.Controls;
using SyviLix.Implements;

namespace SyviLix
{
    public class TipService : Singleton<TipService>, IMgTip
    {
        /// <summary>
        /// Keyed by the exact message text; adding the same key again overwrites its earlier
        /// replacement.
        /// </summary>
        Dictionary<string, string> errorMsgCated = new Dictionary<string, string>();

        /// <summary>
        /// A message added through AddReplaceMsg is shown as its replacement.
        /// </summary>
        string Replace(string message) => message != null && errorMsgCated.TryGetValue(message, out var text) ? text : message;

        public void ShowBottomLeftTip(string message)
        {
            TipMessageBox.Show(Replace(message), GlobalInfo.MainWindow);
        }

        public void ShowCenterTip(string message, object owner = null)
        {
            TipMessageBox.Show(Replace(message), owner ?? GlobalInfo.MainWindow);
        }

        public void ShowCenterTopTip(string message)
        {
            TipMessageBox.Show(Replace(message), GlobalInfo.MainWindow);
        }

        public bool ShowDialog(string message, string title = "提示", string determineText = "确定", string cancelText = "取消", object owner = null)
        {
            return MainMessageBox.ShowDialog(Replace(message), owner, determineText, cancelText, title);
        }

        public void ShowProgressBar(bool isShow)
        {
            try
            {
                // Expects the main window's Content to be a UserControl with an element named
                // myprogressBar; a failed cast or a missing element throws into the empty catch,
                // and the call then changes nothing.
                UserControl current = (UserControl)Application.Current.MainWindow.Content;
                System.Windows.Controls.ProgressBar progressBar = current.FindName("myprogressBar") as System.Windows.Controls.ProgressBar;
                if (isShow)
                {
                    progressBar.Visibility = Visibility.Visible;
                }
                else
                {
                    progressBar.Visibility = Visibility.Hidden;
                }
            }
            catch
            {

            }
        }

        public void AddReplaceMsg(string key, string value)
        {
            errorMsgCated[key] = value;
        }


        public async Task<bool> EnsureLogin()
        {
            // Login checking is delegated entirely to the sign-in service, and its result is passed
            // through unchanged.
            return await IoC.Get<ISigninService>().EnsureSignin();
        }
    }
}
