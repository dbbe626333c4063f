// Stand-in for WpfAnimatedGif's ImageBehavior (not served): the two attached properties the code
// sets. The animated source is shown frame by frame with WPF's GifBitmapDecoder; the speed ratio
// scales the frame time.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        static readonly TimeSpan FrameTime = TimeSpan.FromMilliseconds(100);

        public static readonly DependencyProperty AnimatedSourceProperty =
            DependencyProperty.RegisterAttached("AnimatedSource", typeof(ImageSource), typeof(ImageBehavior), new PropertyMetadata(null, (d, e) => Start(d as Image)));

        public static readonly DependencyProperty AnimationSpeedRatioProperty =
            DependencyProperty.RegisterAttached("AnimationSpeedRatio", typeof(double), typeof(ImageBehavior), new PropertyMetadata(1.0, (d, e) => Start(d as Image)));

        public static void SetAnimatedSource(Image image, ImageSource value)
        {
            image.SetValue(AnimatedSourceProperty, value);
        }

        public static void SetAnimationSpeedRatio(Image image, double value)
        {
            image.SetValue(AnimationSpeedRatioProperty, value);
        }

        static void Start(Image image)
        {
            if (image == null)
                return;
            image.BeginAnimation(Image.SourceProperty, null);
            var source = image.GetValue(AnimatedSourceProperty) as ImageSource;
            image.Source = source;
            if (!(source is BitmapImage bitmap) || bitmap.UriSource == null)
                return;
            var decoder = new GifBitmapDecoder(bitmap.UriSource, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            if (decoder.Frames.Count < 2)
                return;
            var animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
            var time = TimeSpan.Zero;
            foreach (var frame in decoder.Frames)
            {
                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frame, KeyTime.FromTimeSpan(time)));
                time += FrameTime;
            }
            animation.Duration = time;
            animation.SpeedRatio = (double)image.GetValue(AnimationSpeedRatioProperty);
            image.BeginAnimation(Image.SourceProperty, animation);
        }
    }
}
