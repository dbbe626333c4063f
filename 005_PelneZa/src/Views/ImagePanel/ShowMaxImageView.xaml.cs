/*
 * Shows an image by its llid in a borderless-capable window, with a view model built and loaded in
 * the constructor. Handlers for keys and the mouse are all wired there. Up flips the source toggle
 * through btn1_Click and Escape closes the window. Ctrl+Z shows a save dialog on the UI thread
 * from a background task, then copies a cached image file into the chosen folder. Double-click
 * makes the window borderless, maximized and topmost. A left press installs a move handler that
 * drags the window with edge snapping, and dragStartPoint, shared by the mouse handlers, marks a
 * drag in progress.
 */
using MImageViewer.ImageList.Controls.MImageBox;
using MImageViewer.ImageList.Controls.MImageBox.Classes;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using PelneZa.ViewModels.ImagePanel;
using System.IO;
using KuWebHelper;
using System.Windows.Threading;

namespace PelneZa.Views.ImagePanel
{
    /// <summary>
    /// ShowMaxImageView.xaml 的交互逻辑
    /// </summary>
    public partial class ShowMaxImageView
    {
        public ShowMaxImageView(string llid)
        {
            InitializeComponent();
            var vm = new ShowMaxImageViewModel(llid);
            DataContext = vm;
            vm.InitData();

            this.BorderThickness = new Thickness(0);

            this.KeyUp += (a, b) =>
            {
                try
                {
                    // The lookup runs on every key release; a non-numeric llid makes int.Parse
                    // throw, which the outer catch reports in a message box.
                    var fff = IM.GetInstance().FindRuntimeData(int.Parse(llid));

                    if (b.Key == Key.Up)
                    {
                        // btn1_Click ignores its arguments, so null is passed for both.
                        btn1_Click(null, null);
                    }
                    else if (b.Key == Key.Escape)
                    {
                        this.Close();
                    }
                    else if (b.Key.ToString() == "Z" && Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        // The copy runs off the UI thread, while the dialog and message boxes are
                        // marshalled back through the dispatcher.
                        Task.Run(() =>
                        {

                            // The invoke yields one of three results: the chosen folder, null when
                            // the dialog is cancelled, or an empty string when the dialog throws.
                            // Both null and empty skip the copy.
                            var msg = System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                try
                                {
                                    var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                                    saveFileDialog.Filter = "jpeg文件（*.jpg）|*.jpg|png文件（*.png）|*.png|gif文件（*.gif）|*.gif";
                                    saveFileDialog.FileName = $"【{fff.ComicName}】{fff.PageName}";
                                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        // Only the folder is kept, so the copied file gets the
                                        // cached file's name and not the one typed in the dialog.
                                        return Path.GetDirectoryName(saveFileDialog.FileName);
                                    }
                                    return null;
                                }
                                catch (Exception)
                                {
                                    return "";
                                }
                            });

                            if (msg != null)
                            {
                                if (msg != "")
                                {
                                    try
                                    {
                                        var path = MImage.GetTempPath(fff.ComicName, fff.PageName);
                                        if(path!=null)
                                        {
                                            var filename = Path.GetFileName(path);
                                            var a2 = Path.Combine(msg, filename);
                                            // Overwrite is true, so a file of the same name in
                                            // that folder is replaced.
                                            File.Copy(path, a2, true);
                                        }

                                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            System.Windows.Forms.MessageBox.Show("保存成功");
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any copy error is shown as its full exception text on
                                        // the UI thread.
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            System.Windows.Forms.MessageBox.Show(ex.ToString());
                                        }));
                                    }

                                }
                            }
                        });
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            };


            this.MouseDown += (a, b) =>
            {
                // The first double-click enters borderless, non-resizable, maximized, topmost
                // mode. A later double-click while borderless only clears Topmost, leaving the
                // style and size as they are.
                if (b.ClickCount >= 2)
                {
                    if (this.WindowStyle != WindowStyle.None)
                    {
                        this.WindowStyle = WindowStyle.None;
                        this.ResizeMode = ResizeMode.NoResize;
                        this.WindowState = WindowState.Normal;
                        // Going through Normal first makes the Maximized assignment an actual
                        // state change, even if the window was already maximized.
                        this.WindowState = WindowState.Maximized;
                        this.Topmost = true;
                    }
                    else
                    {
                        this.Topmost = false;
                    }

                }
                else if (b.LeftButton == MouseButtonState.Pressed)
                {
                    // The move handler from the previous press is replaced on every left press, so
                    // only one is attached at a time.
                    PreviewMouseMove -= dragMoveHandler;
                    dragMoveHandler = (a1, b1) =>
                    {
                        // The first move after a press only records the start point; each later
                        // move shifts the window by the pointer's offset from it.
                        if (dragStartPoint != null)
                        {
                            var ptNow = b1.GetPosition(this);//鼠标指针现在的
                            // Moving the window carries the pointer with it, so the start point
                            // stays valid. For example, a start of (100,50) and a current position
                            // of (112,47) move the window by (12,-3).
                            var offX = ptNow.X - dragStartPoint.Value.X;//偏移量 
                            var offY = ptNow.Y - dragStartPoint.Value.Y;//偏移量 

                            var newLeft = this.Left + offX;
                            var newTop = this.Top + offY;
                            // Near the top-left the edges snap to zero: a newLeft of 7 or -4
                            // becomes 0.
                            if (Math.Abs(newLeft) < 10)
                            {
                                newLeft = 0;
                            }
                            if (Math.Abs(newTop) < 10)
                            {
                                newTop = 0;
                            }


                            // With a work area 1920 wide and a window 800 wide, a newLeft of 1115
                            // gives 1115+800-1920 = -5, which is within 10, so newLeft becomes
                            // 1120 and the right edge touches the work area.
                            if (Math.Abs(newLeft + this.Width - SystemParameters.WorkArea.Width) < 10)
                            {
                                newLeft = SystemParameters.WorkArea.Width - this.Width;
                            }



                            this.Left = newLeft;
                            this.Top = newTop;
       

                        }
                        else if (b.LeftButton == MouseButtonState.Pressed)
                        {
                            // The start point is taken relative to the window itself.
                            dragStartPoint = b.GetPosition(this);//鼠标指针现在的
                        }
                    };
                    PreviewMouseMove += dragMoveHandler;
                    //按住拖动 -x-y
                }

            };


            this.MouseLeftButtonUp += (a, b) =>
            {
                // Clearing the start point ends the drag; the move handler then only waits
                // for the next press.
                dragStartPoint = null;
            };
        }

        /// <summary>
        /// Null means no drag is in progress. It is set on the first move after a left press and
        /// cleared on left-button up.
        /// </summary>
        private Point? dragStartPoint;

        /// <summary>
        /// The handler is kept so the next left press can detach it before attaching its
        /// replacement.
        /// </summary>
        private MouseEventHandler dragMoveHandler;

        /// <summary>
        /// Starts true; btn1_Click flips it on each call, either from the button or from the Up
        /// key.
        /// </summary>
        private bool favoritesOnly = true;
        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            favoritesOnly = !favoritesOnly;
            // The button text is one of two labels chosen by the new flag value.
            if (favoritesOnly)
            {
                this.PreviousButton.Content = "全部漫画源";
            }
            else
            {
                this.PreviousButton.Content = "仅已收藏源";
            }
        }
    }
}
