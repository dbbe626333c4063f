/*
 * Fills an ad image when it loads. It posts to the ad endpoint and, on a response with data and
 * status 1, loads a bitmap from the returned URL. GIFs are animated through WpfAnimatedGif at
 * twice normal speed, and other formats are set as Source. The ad record goes in Tag, and the
 * image is made visible.
 */
using Caliburn.Micro;
using PelneZa;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System;
using System.Windows;
using WpfAnimatedGif;

namespace OnlineManagement
{
    public partial class OnlineResViewModel : Screen, IApp, IHandle<Result<object>>
    {
        private async void AdImage_Loaded(object e, RoutedEventArgs args)
        {

            var result = await Preference.ApiConfigService.HttpPost<MediaAdvertising>("api/ad/MediaAdA?id=4");

            if (result != null)
            {
                if (result.data != null && result.status == 1)
                {
                    var image = args.Source as Image;
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.UriSource = new Uri(result.data.Url);
                    bi.EndInit();
                    // AbsolutePath leaves out the query string, so "a.gif?x=1" still matches; the
                    // comparison is case-sensitive.
                    if (Path.GetExtension(bi.UriSource.AbsolutePath) == ".gif")
                    {
                        ImageBehavior.SetAnimatedSource(image, bi);
                        ImageBehavior.SetAnimationSpeedRatio(image, 2);
                    }
                    else
                    {
                        image.Source = bi;
                    }
                    image.Tag = result.data;
                    image.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
