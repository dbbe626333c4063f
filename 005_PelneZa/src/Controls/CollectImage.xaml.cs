/*
 * Shows the image named by the CacheImageUrl dependency property. Each change of the property runs
 * LoadImgWithCache on a thread-pool thread. The awaited result is then assigned to Source back in
 * the callback, but only if the property still holds the value that started the load.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;



namespace PelneZa.Controls
{
    public partial class CollectImage : Image
    {
        static CollectImage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CollectImage), new FrameworkPropertyMetadata(typeof(CollectImage)));
            // The default is an empty string, so the callback first fires when a different value
            // is assigned; assigning "" again starts no load.
            CacheImageUrlProperty = DependencyProperty.Register("CacheImageUrl", typeof(string), typeof(CollectImage), new PropertyMetadata("", new PropertyChangedCallback(OnCacheImageUrlPropertyChanged)));
        }


        public string CacheImageUrl
        {
            get => (string)GetValue(CacheImageUrlProperty);
            set => SetValue(CacheImageUrlProperty, value);
        }

        private static async void OnCacheImageUrlPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is CollectImage marketingCenterItem)
            {

                string imgurl = (string)e.NewValue;
                // A null, empty or literal "null" address loads the packaged fallback picture
                // instead, while the later check still compares the raw value: a null value that
                // is still null shows the fallback.
                string lowimgUrl = string.IsNullOrEmpty(imgurl) || imgurl == "null" ? "pack://application:,,,/MelnoRa_Project;component/Resource/NoPic.jpg" : imgurl;
                BitmapImage cachebmpImg = await Task<BitmapImage>.Run(() =>
                  LoadImgWithCache(lowimgUrl)
                );
                // A null result leaves whatever Source was shown before, and so does a load that
                // finishes after the URL has changed again.
                if (cachebmpImg != null && imgurl == marketingCenterItem.CacheImageUrl)
                {
                    marketingCenterItem.Source = cachebmpImg;
                }

            }
        }
    }
}
