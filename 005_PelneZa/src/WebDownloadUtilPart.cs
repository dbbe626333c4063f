using System.IO;
using System.Windows.Media.Imaging;

namespace PelneZa
{
    public abstract partial class WebDownloadUtil
    {
        /// <summary>
        /// 图片格式
        /// </summary>
        public enum ImageFormat
        {
            Unknown,
            Jpeg,
            Png,
            Gif,
            Bmp,
            Webp
        }

        /// <summary>
        /// 把图片数据写到文件，并返回解码后的图片
        /// </summary>
        private static BitmapSource WriteBufferAsBitmapToDisk(string path, byte[] buffer)
        {
            File.WriteAllBytes(path, buffer);
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(buffer);
            image.EndInit();
            image.Freeze();
            return image;
        }
    }

    internal static class CommonUtil
    {
        /// <summary>
        /// 临时目录中一个新的随机文件路径（不含扩展名）
        /// </summary>
        public static string GetRandomLocalTempPath => Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));

        /// <summary>
        /// 读出流的全部内容
        /// </summary>
        public static byte[] GetBuffer(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }

    internal static class WebDownloadHelperUtils
    {
        /// <summary>
        /// 下载的超时（毫秒）
        /// </summary>
        public static int WebClientTimeout { get; set; } = 30000;

        /// <summary>
        /// 下载时用的 User-Agent
        /// </summary>
        public static string WebUserAgent { get; set; } = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
    }

    /// <summary>
    /// 待分析/缩小的图片数据
    /// </summary>
    internal class BufferInfo
    {
        /// <summary>原始数据</summary>
        public byte[] Buffer { get; set; }
        /// <summary>缩小后的最大宽度</summary>
        public int Width { get; set; }
        /// <summary>缩小后的最大高度</summary>
        public int Height { get; set; }
        /// <summary>处理后的数据（不能处理时为 null）</summary>
        public byte[] ByteBuffer { get; set; }
        /// <summary>格式（<see cref="WebDownloadUtil.ImageFormat"/> 的值）</summary>
        public int NowPicFormat { get; set; }
        /// <summary>格式的扩展名（不含点）</summary>
        public string FormatExt { get; set; }
    }
}

namespace PelneZa.Utils
{
    internal static class LycShareHelper
    {
        /// <summary>
        /// 按文件头识别图片格式；JPEG/PNG/BMP 大于 Width×Height 时按比例缩小（PNG 保持 PNG，其余存为 JPEG），WebP 原样给出
        /// </summary>
        public static void LycAnalyzeReduceSize(BufferInfo info)
        {
            const WebDownloadUtil.ImageFormat Unknown = WebDownloadUtil.ImageFormat.Unknown;
            var b = info.Buffer ?? new byte[0];
            var format = Unknown;
            if (b.Length > 3 && b[0] == 0xFF && b[1] == 0xD8) format = WebDownloadUtil.ImageFormat.Jpeg;
            else if (b.Length > 8 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47) format = WebDownloadUtil.ImageFormat.Png;
            else if (b.Length > 6 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F') format = WebDownloadUtil.ImageFormat.Gif;
            else if (b.Length > 2 && b[0] == 'B' && b[1] == 'M') format = WebDownloadUtil.ImageFormat.Bmp;
            else if (b.Length > 12 && b[0] == 'R' && b[1] == 'I' && b[2] == 'F' && b[3] == 'F' && b[8] == 'W' && b[9] == 'E' && b[10] == 'B' && b[11] == 'P') format = WebDownloadUtil.ImageFormat.Webp;
            info.NowPicFormat = (int)format;
            info.FormatExt = format == WebDownloadUtil.ImageFormat.Jpeg ? "jpg" : format.ToString().ToLowerInvariant();
            info.ByteBuffer = null;
            if (format == WebDownloadUtil.ImageFormat.Webp)
            {
                info.ByteBuffer = b;
                return;
            }
            if (format != WebDownloadUtil.ImageFormat.Jpeg && format != WebDownloadUtil.ImageFormat.Png && format != WebDownloadUtil.ImageFormat.Bmp)
                return;
            var frame = BitmapDecoder.Create(new MemoryStream(b), BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Frames[0];
            var scale = System.Math.Min(1.0, System.Math.Min(info.Width / (double)frame.PixelWidth, info.Height / (double)frame.PixelHeight));
            if (info.Width <= 0 || info.Height <= 0 || scale >= 1.0)
            {
                info.ByteBuffer = b;
                return;
            }
            var resized = new TransformedBitmap(frame, new System.Windows.Media.ScaleTransform(scale, scale));
            BitmapEncoder encoder = format == WebDownloadUtil.ImageFormat.Png ? new PngBitmapEncoder() : new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(resized));
            using (var output = new MemoryStream())
            {
                encoder.Save(output);
                info.ByteBuffer = output.ToArray();
            }
        }
    }
}
