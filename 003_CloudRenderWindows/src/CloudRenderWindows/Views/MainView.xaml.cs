/*
 * Code-behind for the main user control. Key presses and status check box clicks are forwarded to
 * the MainViewModel held in DataContext. A mouse move over a tab item can start a cloud-disk drag,
 * but only while isDrag is true and the left button is held. Once the cursor has moved far enough
 * from mouseDownPos, it logs the cursor position, hands the tab control and first tab to
 * DragDropTool, and clears isDrag.
 */
using CloudRenderWindows.LocalTool;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl
    {
        public static MainView ViewInstance;
        private Point mouseDownPos = new Point();
        private bool isDrag;

        public MainView()
        {
            InitializeComponent();
            ViewInstance = this;
        }

        private void Search1Txt_KeyDown(object sender, KeyEventArgs e)
        {
            ((ViewModels.MainViewModel)DataContext).KeyDown(sender, e);
        }

        private void Search1Txt3x_KeyDown(object sender, KeyEventArgs e)
        {
            ((ViewModels.MainViewModel)DataContext).KeyDown3x(sender, e);
        }

        /// <summary>
        /// Passes the clicked check box's Content as the search argument; the casts throw if sender
        /// or DataContext are of other types.
        /// </summary>
        private void Status1_Click(object sender, RoutedEventArgs e)
        {
            ((ViewModels.MainViewModel)DataContext).SearchFunc(((CheckBox)sender).Content);
        }

        private void Status3x_Click(object sender, RoutedEventArgs e)
        {
            ((ViewModels.MainViewModel)DataContext).Search3xFunc(((CheckBox)sender).Content);
        }

        private void tabItem_PreviewMouseMove_1(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Drawing.Point mousePos = System.Windows.Forms.Control.MousePosition;
          
            if (isDrag == false)
                return;

            // Either axis counts: a move of 30 pixels across and 45 down passes, because 45
            // exceeds 40.
            if (e.LeftButton == MouseButtonState.Pressed && isDrag && (System.Math.Abs(mousePos.Y - mouseDownPos.Y) > 40 || System.Math.Abs(mousePos.X - mouseDownPos.X) > 40))
            {
                {
                    if(Native.NativeMethods.GetCursorPos(out var v2) == false)
                    {
                        PrintLog.Printf("error:{0}", Marshal.GetLastWin32Error());
                    }
                    
                    PrintLog.Printf("call getcursr poswindows={0}", v2.X + v2.Y);

                    DragDropTool.DragDropCloudDisk(null, tabcontrol, tab1, isDrag);

                    // Cleared so later moves return early until isDrag is set true again.
                    isDrag = false;
                }
            }
        }
    }
}
