/*
 * Shows a modal confirm/cancel box and returns true only when OK is pressed. ShowDialog prepares
 * the message, owns the box by GlobalInfo.MainWindow unless parentWin is a Window, and blocks
 * until the box closes. Both buttons fade the box out over 200 ms before it closes.
 */
using PelneZa;
using System;
using System.Windows;
using Forms = System.Windows.Forms;
using System.Windows.Input;

namespace SyviLix.Controls
{
    public partial class MainMessageBox : Window
    {
        public MainMessageBox(string message, int fontSpace, Window owner, string determineText, string cancelText, string title)
        {
            InitializeComponent();
            txtMessage.LetterSpacing = fontSpace;
            txtTitle.Text = title;
            btnOK.Content = determineText;
            btnCancel.Content = cancelText;
            // A maximized owner makes the box maximized too; otherwise it is centred on the
            // screen.
            if (owner != null && owner.WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Maximized;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            txtMessage.Text = message;
            Owner = owner;
            txtTitle.Focus();
        }

        public static bool ShowDialog(string message, object parentWin, string determineText = "确认", string cancelText = "取消", string title = "提示")
        {
            Window owner = GlobalInfo.MainWindow;
            // A leading "@" is a marker. For example, "@Saved" shows "Saved" with letter spacing
            // -1, while "Saved" shows as is with spacing 0. A null or empty message takes the
            // no-marker path.
            int atPrefixed = string.IsNullOrEmpty(message) ? 0 : (message.StartsWith("@") ? 1 : 0);
            string text = atPrefixed == 0 ? message : message.Substring(1);
            int fontSpace = atPrefixed == 0 ? 0 : -1;
            MainMessageBox mainMessageBox = new MainMessageBox(text, fontSpace, owner, determineText, cancelText, title);
            if (parentWin is Window parent)
            {
                mainMessageBox.Owner = parent;
            }
            // Cancel leaves DialogResult unset, and WPF's ShowDialog reports that as false.
            return (bool)mainMessageBox.ShowDialog();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // Only OK sets a result, and only while none is set yet.
            if (DialogResult == null)
            {
                DialogResult = true;
            }
            CloseAnimation();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            CloseAnimation();
        }

        private void BtnMaximize_Click(object sender, MouseButtonEventArgs e)
        {
            MaxMiniWindow();
        }

        /// <summary>
        /// Fades the box out, then closes it.
        /// </summary>
        private void CloseAnimation()
        {
            var fade = new System.Windows.Media.Animation.DoubleAnimation(0, TimeSpan.FromMilliseconds(200));
            // Close runs only once the fade reaches zero opacity.
            fade.Completed += (s, e) => Close();
            BeginAnimation(OpacityProperty, fade);
        }

        /// <summary>
        /// Switches between maximized and normal size.
        /// </summary>
        private void MaxMiniWindow()
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }
    }
}
