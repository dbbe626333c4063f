/*
 * Full-window image viewer that builds a BigPictureViewModel for the given item and image and
 * wires it to this window through Caliburn.Micro. Key presses are checked against the close
 * shortcut here and otherwise passed to the shortcut helper. Mouse handlers show or hide the
 * previous, next and close buttons by comparing the cursor's screen position with one remembered
 * point.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Windows;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.Views.MyAdd.Windows
{
    /// <summary>
    /// BigPictureView.xaml 的交互逻辑
    /// </summary>
    public partial class BigPictureView : Window
    {
        private NewShortcutKeyUtil _shortcutKeyUtil;

        public BigPictureView(ThingInfo thingInfo, LocalResImg currentImg)
        {
            InitializeComponent();
            // The view model gets this window and is held by the shortcut helper, so forwarded key
            // presses act on the same instance that becomes the DataContext.
            _shortcutKeyUtil = new NewShortcutKeyUtil() { BigPictureVm = new BigPictureViewModel(thingInfo, this, currentImg) };

            DataContext = _shortcutKeyUtil.BigPictureVm;
            // Joins PreviousPicture and NextPicture to the model's methods by name.
            ViewModelBinder.Bind(_shortcutKeyUtil.BigPictureVm, this);
        }

        private void BigImage_KeyDown(object sender, KeyEventArgs e)
        {
            // The WPF key is converted to a virtual key code for the shortcut check, and the
            // helper never receives a key that closed the window.
            if (NewShortcutKeyUtil.IsKeyDown(NewShortcutKeyUtil.ShortcutKeys.CloseWindow, KeyInterop.VirtualKeyFromKey(e.Key)))
            {
                Close();
                return;
            }

            _shortcutKeyUtil.BigImage_KeyDown(sender, e);
        }

        /// <summary>
        /// Cursor position in screen pixels, where (0,0) means nothing has been recorded yet. It is
        /// only rewritten while it is (0,0) or equal to the current cursor.
        /// </summary>
        Point mousePosition;

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out System.Drawing.Point lpPoint);

        private void LocalPic_MouseMove(object sender, MouseEventArgs e)
        {
            System.Drawing.Point toScreenPoint;
            GetCursorPos(out toScreenPoint);
            // On the first move, or when the cursor is back at exactly the recorded point, keep
            // that point and hide all overlay buttons.
            if ((mousePosition.X == 0 && mousePosition.Y == 0) || (mousePosition.X == toScreenPoint.X && mousePosition.Y == toScreenPoint.Y))
            {
                mousePosition = new Point(toScreenPoint.X, toScreenPoint.Y);
                PreviousPicture.Visibility = Visibility.Hidden;
                NextPicture.Visibility = Visibility.Hidden;
                CloseBtn.Visibility = Visibility.Hidden;
                return;
            }
            // Any other move shows the close button. The arrows appear only if they are already
            // visible or there is more than one image, so with a single image they stay hidden.
            if (Math.Abs(mousePosition.X) > 1 || Math.Abs(mousePosition.Y) > 1)
            {
                CloseBtn.Visibility = Visibility.Visible;
                if (PreviousPicture.Visibility != Visibility.Hidden || ((BigPictureViewModel)DataContext).ImageItems.Count > 1)
                {
                    PreviousPicture.Visibility = Visibility.Visible;
                    NextPicture.Visibility = Visibility.Visible;
                    CloseBtn.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Hides all three overlay buttons, whatever mouse event this handler is attached to.
        /// </summary>
        private void LocalPic_MouseEvent(object sender, MouseEventArgs e)
        {
            CloseBtn.Visibility = Visibility.Hidden;
            PreviousPicture.Visibility = Visibility.Hidden;
            NextPicture.Visibility = Visibility.Hidden;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
