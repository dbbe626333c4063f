using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 图片像素尺寸
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// 图片的像素宽高（只读文件头）
        /// </summary>
        public static Size GetPixel(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                var frame = BitmapFrame.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
                return new Size(frame.PixelWidth, frame.PixelHeight);
            }
        }
    }
}
