/*
 * Shows a short-lived message window centred over a parent window, then closes it after a fixed
 * delay. The static Show creates the window on the parent's dispatcher thread, shows it through
 * that window's dispatcher, waits 3.3 seconds and queues its close. The close button can end it
 * sooner.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System;
using System.Threading.Tasks;

namespace SyviLix.Controls
{
    /// <summary>
    /// TipMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class TipMessageBox : Window
    {
        /// <summary>
        /// 渐隐窗体
        /// </summary>
        /// <param name="owner">父窗体</param>
        public TipMessageBox(string message, int fontSpace, int startTime, int animationTime, Window owner)
        {
            InitializeComponent();
            if (owner != null)
            {   //在父窗体居中显示
                // Centres on the owner's visible bounds, including when the owner is maximized.
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // Focus goes back to the owner whenever the tip closes, whether by the button or
                // by the timer.
                Closed += (s, e) => { owner.Focus(); };

            }
            ShowInfoTextBlock.Text = message;
            
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 显示一个渐隐窗体
        /// </summary>
        /// <param name="message">显示内容</param>
        /// <param name="parentWin">父窗体</param>
        public static async void Show(string message, object parentWin)
        {
            //放在线程上运行传过来的视图

            TipMessageBox a = null;
          
            // A null or non-Window parent leaves a as null, so nothing is shown, but the delay
            // still runs.
            if (parentWin != null)
            {
                var dd =  parentWin as Window;
                a =null;
                if (dd != null)
                   a =  await dd.Dispatcher.InvokeAsync(new Func<TipMessageBox>(() => {

                    // The fontSpace value is 30 when the parent is maximized. Otherwise it is 12
                    // when width is at most 1000 or height at most 600, so 1200x500 gives 12 and
                    // 1280x720 gives 16.
                    if(dd.WindowState== WindowState.Maximized)
                    {
                          return new TipMessageBox(message, 30, 2000, 2000, parentWin as Window);
                    }
                    else
                    {
                        if (dd.Width <= 1000 || dd.Height <= 600)
                        {
                            return new TipMessageBox(message, 12, 2000, 2000, parentWin as Window);
                        }
                        else
                        {
                            return new TipMessageBox(message, 16, 2000, 2000, parentWin as Window);
                        }
                    }
                }));
            }


            // WPF requires a window to be shown on the thread that created it, so Show goes
            // through the window's own Dispatcher.
            if (a != null) await a.Dispatcher.InvokeAsync(a.Show);
                    

            await Task.Delay(3300);
            // The close is queued but not awaited, so the method ends once it is dispatched.
            a?.Dispatcher.InvokeAsync(a.Close);
          
        }
    }
}
