/*
 * Keeps one shared window that shows a picture and follows the mouse. ShowWin creates the window
 * if needed and loads the picture in the background, MouseMoveWin centres it on the cursor, and
 * CloseWin closes it and clears the shared reference, which BindPicture checks so that a late load
 * cannot reopen it.
 */
using NLog.Talnoro;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views
{
    /// <summary>
    /// 拖拽图片的
    /// </summary>
    public partial class DragImageWin : Window
    {
        /// <summary>
        /// The single live instance, or null when no window is open.
        /// </summary>
        private static DragImageWin dragWin;


        public DragImageWin()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// 显示拖拽
        /// </summary>
        /// <param name="picture"></param>
        public static void ShowWin(string picture)
        {
            LoadingHelper.CloseForce();
            if (dragWin == null)
                dragWin = new DragImageWin();

            var win = dragWin;
            // BindPicture starts on a pool thread, so its UI work is marshalled back through the
            // dispatcher.
            Task.Run(() =>
            {
                win.BindPicture(picture);
            });
        }

        /// <summary>
        /// 移动Wini而已
        ///
        /// 用它！
        /// </summary>
        public static void MouseMoveWin()
        {
            if (dragWin != null)
            {
                dragWin.UpdateLayout();
                var p = System.Windows.Forms.Control.MousePosition;
                // Centres the window on the cursor: with cursor X 500, ratio 0 and width 200, Left
                // is 500 - 0 - 100 = 400.
                dragWin.Left = p.X - (double)GlobalInfo.WinHelper.AdaptationRatio.X - (dragWin.Width / 2);
                dragWin.Top = p.Y - (double)GlobalInfo.WinHelper.AdaptationRatio.X - (dragWin.Height / 2);
            }

        }


        public static void CloseWin()
        {
            if (null != dragWin)
            {
                dragWin.Close();
                dragWin = null;
            }
        }


        async void BindPicture(string picture)
        {
            var json = await BitmapImageHelper.LoadWebPAsync(picture);
            Dispatcher.Invoke(() =>
            {
                if (dragWin != this)
                    return;
                this.DragImage.Source = json;
                this.Show();
                this.Topmost = true;
            });
        }
    }
}
