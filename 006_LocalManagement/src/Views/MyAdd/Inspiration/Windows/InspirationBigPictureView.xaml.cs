/*
 * Shows an inspiration image in a full-window viewer whose view model is shared with a
 * shortcut-key helper, so keyboard handling and bindings act on the same state. Key presses go
 * through the close-window check first and then to the helper. Mouse movement, compared in screen
 * coordinates against a stored position, decides when the previous, next and close controls
 * appear, and leaving the window hides them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using PelneZa;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Inspiration.Windows;
using LocalManagement.ViewModels.V2.Inspiration.InsImageListContent;

namespace LocalManagement.Views.MyAdd.Inspiration.Windows
{
    public partial class InspirationBigPictureView
    {
        private readonly NewShortcutKeyUtil _keyUtil;

        /// <summary>
        /// Screen position from GetCursorPos; it is written only while still zero or when the
        /// cursor reports that same position again.
        /// </summary>
        private Point _myPoint;

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref System.Drawing.Point point);

        public InspirationBigPictureView(InsImageViewModel listVm, InspirationInfo info)
        {
            InitializeComponent();
            // The view model receives this window and is stored on the key helper, and that same
            // instance becomes the DataContext.
            _keyUtil = new NewShortcutKeyUtil
            {
                InspirationBigPictureVm = new InspirationBigPictureViewModel(listVm, info, this)
            };
            DataContext = _keyUtil.InspirationBigPictureVm;
        }

        private void BigImage_KeyDown(object sender, KeyEventArgs e)
        {
            // The close shortcut is checked first and marks the event handled, so the helper never
            // receives it.
            if (NewShortcutKeyUtil.IsKeyDown(
                    NewShortcutKeyUtil.ShortcutKeys.CloseWindow,
                    KeyInterop.VirtualKeyFromKey(e.Key)))
            {
                this.Close();
                e.Handled = true;
                return;
            }

            _keyUtil.BigImage_KeyDown(sender, e);
        }

        private void BigImage_MouseMove(object sender, MouseEventArgs e)
        {
            var point = new System.Drawing.Point();
            GetCursorPos(ref point);

            // The first move after opening, or one reporting the stored position again, only
            // records the position and keeps every control hidden.
            if ((_myPoint.X == 0 && _myPoint.Y == 0) ||
                (_myPoint.X == point.X && _myPoint.Y == point.Y))
            {
                _myPoint.X = point.X;
                _myPoint.Y = point.Y;
                PreviousPicture.Visibility = Visibility.Collapsed;
                NextPicture.Visibility = Visibility.Collapsed;
                CloseBtn.Visibility = Visibility.Collapsed;
                return;
            }

            if (!(Math.Abs(_myPoint.X) > 1) && !(Math.Abs(_myPoint.Y) > 1))
            {
                return;
            }

            CloseBtn.Visibility = Visibility.Visible;

            // With the arrows hidden and at most one image, only the close button appears, so a
            // single-image list never shows the arrows.
            if (PreviousPicture.Visibility == Visibility.Collapsed &&
                ((InspirationBigPictureViewModel)DataContext).ImageItems.Count <= 1)
            {
                return;
            }

            PreviousPicture.Visibility = Visibility.Visible;
            NextPicture.Visibility = Visibility.Visible;
            CloseBtn.Visibility = Visibility.Visible;
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            PreviousPicture.Visibility = Visibility.Collapsed;
            NextPicture.Visibility = Visibility.Collapsed;
            CloseBtn.Visibility = Visibility.Collapsed;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public static void ShowWindow(InsImageViewModel listVm, InspirationInfo info)
        {
            // An already open viewer is brought forward instead of opening a second one.
            var bigPictreV = WindowUtil.GetWindow<InspirationBigPictureView>();
            if (bigPictreV != null)
            {
                bigPictreV.Activate();
                return;
            }

            WindowUtil.ShowDialog(new InspirationBigPictureView(listVm, info));
        }
    }
}
