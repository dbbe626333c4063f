using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 网络图片
    /// </summary>
    public static class WebImageControls
    {
        /// <summary>
        /// url 的图片，按 200 像素宽解码；无地址时为 null
        /// </summary>
        public static ImageSource Item200(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            // Created on the UI thread, which the views that show it use.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(url, UriKind.RelativeOrAbsolute);
                image.DecodePixelWidth = 200;
                image.EndInit();
                return (ImageSource)image;
            });
        }
    }
}
