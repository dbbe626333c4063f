using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Panorama
{
    public static class LocalMaterialAction
    {
        /// <summary>
        /// Loads a local image file as a thumbnail decoded to the given pixel width; null when the
        /// file is not there.
        /// </summary>
        public static BitmapSource GetLocalImage(string path, int width)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.DecodePixelWidth = width;
            image.UriSource = new Uri(Path.GetFullPath(path));
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
