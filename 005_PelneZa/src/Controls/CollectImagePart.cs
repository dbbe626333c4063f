using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PelneZa.Controls
{
    public partial class CollectImage
    {
        public static readonly DependencyProperty CacheImageUrlProperty;

        /// <summary>
        /// 图片的本地缓存目录
        /// </summary>
        public static string CacheDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "RalriLia", "ImageCache");

        /// <summary>
        /// 读图片：网络地址先看本地缓存（以地址的 MD5 为文件名），没有时下载并存入缓存；失败时为 null
        /// </summary>
        private static BitmapImage LoadImgWithCache(string url)
        {
            try
            {
                var uri = new Uri(url, UriKind.RelativeOrAbsolute);
                byte[] bytes = null;
                if (uri.IsAbsoluteUri && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    string name;
                    using (var md5 = MD5.Create())
                        name = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "");
                    var file = Path.Combine(CacheDirectory, name);
                    if (File.Exists(file))
                        bytes = File.ReadAllBytes(file);
                    else
                    {
                        bytes = url.DownloadByte();
                        if (bytes == null)
                            return null;
                        Directory.CreateDirectory(CacheDirectory);
                        File.WriteAllBytes(file, bytes);
                    }
                }
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                if (bytes != null)
                    image.StreamSource = new MemoryStream(bytes);
                else
                    image.UriSource = uri;
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Warn("图片读取失败：" + url, e);
                return null;
            }
        }
    }
}
