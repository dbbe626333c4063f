// Stand-in for Imazen.WebP's decoder (not served): the bytes go to WPF's BitmapImage, which decodes WebP
// through the Windows imaging codecs where the WebP codec is installed.
using System.IO;
using System.Windows.Media.Imaging;

namespace Imazen.WebP
{
    public class WebPDecoder
    {
        public BitmapImage DecodeFromBytes(byte[] data, long length)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(data, 0, (int)length);
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
