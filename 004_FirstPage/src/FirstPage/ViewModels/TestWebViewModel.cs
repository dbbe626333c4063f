/*
 * View model for a web page view whose JavaScript reports a JSON item through TestScript into Ids.
 * A left-button drag then starts a WPF drag-and-drop of that item as CommonResInfo, and the drag
 * callback adds it to TaskManage. Ids is cleared on button release and after each drag.
 */
using Caliburn.Micro;
using FirstPage.Util;
using PelneZa;
using PelneZa.Browser.Controls;
using PelneZa.File;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FirstPage.ViewModels
{
    public class TestWebViewModel:Screen
    {
        EasyBrowserControl browser;
        public TestWebViewModel()
        {
            TaskManage.RegisterTask(new DownloadWindow_v1());
        }
        private object _Script;
        public object Script
        {
            get { return _Script; }
            set
            {
                Set(ref _Script, value);
            }
        }
        private string _Url;
        public string Url
        {
            get { return _Url; }
            set
            {
                // Set runs only when the value changes, so assigning the same URL raises no change
                // notification.
                if (value != _Url)
                {
                    Set(ref _Url, value);

                }
            }
        }


        #region 拖拽到WebView


        public void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// 鼠标左键释放，清空要下载的URL
        /// </summary>
        public void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(Ids))
            {
                Ids = "";
            }
        }
        /// <summary>
        /// 鼠标移动
        /// </summary>
        public void MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.LeftButton == MouseButtonState.Pressed) && !string.IsNullOrEmpty(Ids))
            {
                CommonResInfo info2 = PelneZa.JsonHelper.JsonDeserialize<CommonResInfo>(Ids);

                // DoDragDrop blocks until the drop ends, so Ids stays set for the whole drag and
                // is cleared only afterwards, keeping one payload from starting a second drag.
                DragDrop.DoDragDrop(sender as Control, info2, DragDropEffects.Copy);


                Ids = "";

            }
        }
        #endregion


        #region 拖拽到webview控件时回调

        /// <summary>
        /// 拖拽到webview控件时回调
        /// </summary>
        public void QueryContinueDrag()
        {
            // Reads Ids as CommonResInfo JSON, so it relies on Ids not having been cleared yet.
            TaskManage.AddTask(PelneZa.JsonHelper.JsonDeserialize<CommonResInfo>(Ids));
        }

        #endregion

        private string _Ids;
        public string Ids
        {
            get { return _Ids; }
            set { _Ids = value; }
        }
    }
}
