/*
 * Shows a WebP image named by the ImageUrl dependency property, without any caching. Each change
 * downloads the bytes through DownloadByte on a thread-pool thread and decodes them with
 * WebPDecoder into a frozen bitmap. The callback assigns that bitmap to Source only when the
 * property is unchanged.
 */
using Imazen.WebP;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace PelneZa.Controls
{
    public partial class NoCacheWebpImage: Image
    {
        static NoCacheWebpImage() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NoCacheWebpImage), new FrameworkPropertyMetadata(typeof(NoCacheWebpImage)));
            // The property is registered under the name "ImageUrl", which bindings and XAML use,
            // while the field keeps the name CacheImageUrlProperty.
            CacheImageUrlProperty = DependencyProperty.Register("ImageUrl", typeof(string), typeof(NoCacheWebpImage), new PropertyMetadata("", new PropertyChangedCallback(OnImageUrlPropertyChanged)));
  
        }
        
        public string ImageUrl
        {
            get => (string)GetValue(CacheImageUrlProperty);
            set => SetValue(CacheImageUrlProperty, value);
        }

        private static async void OnImageUrlPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is NoCacheWebpImage item)
            {

                string imgurl = (string)e.NewValue;
                string lowimgUrl = string.IsNullOrEmpty(imgurl) || imgurl == "null" ? "pack://application:,,,/MelnoRa_Project;component/Resource/NoPic.jpg" : imgurl;
                Uri imgUri = new Uri(lowimgUrl, UriKind.RelativeOrAbsolute);
                BitmapImage cachebmpImg = await Task<BitmapImage>.Run(() =>
                {
                    var imgBytes = imgUri.AbsoluteUri.DownloadByte(jsessionId: string.Empty,autoSwitchSSL:false);
                    // The null-conditional makes a null array compare as false, so null and
                    // zero-length downloads both return null and leave Source as it was.
                    if (imgBytes?.Length > 0)
                    {
                        BitmapImage retImg = new WebPDecoder().DecodeFromBytes(imgBytes, imgBytes.Length);
                        // Freezing lets the bitmap built on the worker thread be used on the UI
                        // thread.
                        retImg.Freeze();
                        return retImg;
                    }


                    return null;
                    
                });
                // A load that finishes after the URL has changed again is dropped.
                if (cachebmpImg != null && imgurl == item.ImageUrl)
                {
                    item.Source = cachebmpImg;
                }

            }
        }

    }
}
