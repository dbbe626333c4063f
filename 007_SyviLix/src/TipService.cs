using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using PelneZa;

namespace SyviLix
{
    public class TipService : Singleton<TipService>, IMgTip
    {
        Dictionary<string, string> errorMsgCated;

        public void ShowBottomLeftTip(string message)
        {
        }

        public void ShowCenterTip(string message, object owner = null)
        {
        }

        public void ShowCenterTopTip(string message)
        {
        }

        public bool ShowDialog(string message, string title = "提示", string determineText = "确定", string cancelText = "取消", object owner = null)
        {
            return true;
        }

        public void ShowProgressBar(bool isShow)
        {
            // Any failure is swallowed: no main window, content that is not a UserControl, or no
            // element named myprogressBar.
            try
            {
                UserControl current = (UserControl)Application.Current.MainWindow.Content;
                // The as cast yields null on a missing or wrongly typed element, so the following
                // assignment throws into the empty catch.
                System.Windows.Controls.ProgressBar progressBar = current.FindName("myprogressBar") as System.Windows.Controls.ProgressBar;
                if (isShow)
                {
                    progressBar.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the bar's layout space, unlike Collapsed.
                    progressBar.Visibility = Visibility.Hidden;
                }
            }
            catch
            {

            }
        }

        public void AddReplaceMsg(string key, string value)
        {
        }


        public async Task<bool> EnsureLogin()
        {
            // Login checking is delegated entirely, and its result is passed through unchanged.
            return await Holder058.Instance02.EnsureLogin();
        }
    }
}
