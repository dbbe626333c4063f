/*
 * Keeps toast notification state in static fields shared by every caller: an id counter, the list
 * of toast items, one DispatcherTimer and the frontmost item. The static constructor attaches
 * OnTimeUp to the timer's Tick once, before any static member is first used. ToastItem pairs an id
 * and a display duration with its WPF Window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace SyviLix.ViewModels.ToastNotification
{
    public abstract class NotificationManagement
    {
        private static int _nextId = 0;
        private static List<ToastItem> _scheduleWindowList = new List<ToastItem>(); //窗口集合,实现不覆盖
        /// <summary>
        /// Created during static initialization, so it ticks on the dispatcher of whichever thread
        /// first touches this class.
        /// </summary>
        private static DispatcherTimer _timer = new DispatcherTimer();//定时器 //控制窗口的显隐时间
        private static ToastItem _topScheduleWindow = null; //最前面的窗口
        /// <summary>
        /// Thickness takes left, top, right, bottom, so only the right and bottom edges get 20.
        /// </summary>
        private static Thickness Margin = new Thickness(0, 0, 20, 20); //实例化一个框跟右侧20像素  Thickness作用:指定窗口边框的厚度,参数是矩形每一边要增加的大小

        static NotificationManagement()
        {
            _timer.Tick += new EventHandler(OnTimeUp);
        }

        #region 时间到触发事件

        /// <summary>
        /// 时间到触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnTimeUp(object sender, EventArgs e)
        {
        }
        #endregion

        public static void Added(object view, NotificationConfiguration configuration)
        {
        }

        private static void ShowWindow(int id, TimeSpan timeSpan, Window window)
        {
        }

        private static void Window_Closing(object sender, EventArgs e)
        {
           
        }

        private static void ChangeHeight(object window, double height, double newHeight)
        {
           
        }

        private static void onTopWindow(object a)
        {
       
        }

        /// <summary>
        /// Private and sealed, so only this class can create or read these items.
        /// </summary>
        private sealed class ToastItem
        {
            private int _id;
            private TimeSpan _duration;

            public int Id
            {
                get { return _id; }
                set { _id = value; }
            }

            public TimeSpan GetDuration()
            {
                return _duration;
            }

            public void SetDuration(TimeSpan duration)
            {
                _duration = duration;
            }

            public Window Window { get; set; }

            public ToastItem(int id, TimeSpan duration, Window window)
            {
                Id = id;
                // Duration goes through SetDuration, not the field directly.
                SetDuration(duration);
                Window = window;
            }
        }
    }
}
