using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PelneZa;

namespace CloudRenderWindows
{
    /// <summary>
    /// 图片与文件的小工具：字节转图片、图片本地缓存、下载文件、屏幕缩放比例
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// 屏幕横向缩放比例（96 DPI 为 1）
        /// </summary>
        public static double DpiX
        {
            get
            {
                var window = Application.Current?.MainWindow;
                if (window == null)
                    return 1d;
                return VisualTreeHelper.GetDpi(window).DpiScaleX;
            }
        }

        public static BitmapImage ByteArrayToImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return null;
            var image = new BitmapImage();
            using (var stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        public static BitmapImage GetImageFromFile(string path)
        {
            if (!File.Exists(path))
                return null;
            return ByteArrayToImage(File.ReadAllBytes(path));
        }

        /// <summary>
        /// 图片在本地缓存目录中的路径（按地址的 MD5 命名）
        /// </summary>
        public static string GetImageCachePath(string url, string extension)
        {
            string name;
            using (var md5 = MD5.Create())
            {
                name = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url ?? ""))).Replace("-", "");
            }
            string dir = Path.Combine(AppHelper.EnvironmentPath, "RenderCache");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name + (extension.StartsWith(".") ? extension : "." + extension));
        }

        public static void DownloadFile(string url, string path)
        {
            using (var client = new WebClient())
            {
                client.DownloadFile(url, path);
            }
        }
    }
}
