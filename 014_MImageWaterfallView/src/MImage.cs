/*
 * Holds one picture as a list item: a dependency property for the image source, the image's
 * natural width and height, and a view model that carries the size it is shown at. InitImage must
 * run first, because it stores the URL and natural size that the rest of the class reads. One of
 * the LoadImage overloads then fills BaseImage from the stored URL, a ready BitmapImage or raw
 * bytes, and each overload finishes through UpdateImageSize, which applies the display size.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MImageWaterfallView.Models;
using MImageWaterfallView.Tools;

namespace MImageWaterfallView
{
    /// <summary>
    /// 自定义Image控件
    /// </summary>
    public class MImage : System.Windows.Controls.ListBoxItem
    {
        // 依赖属性注册
        public static readonly DependencyProperty
            BaseImageProperty =
                DependencyProperty.Register(nameof(BaseImage), typeof(ImageSource), typeof(MImage), new PropertyMetadata(null)),
            ImageWidthProperty = DependencyProperty.Register(nameof(ImageWidth), typeof(double), typeof(MImage), new PropertyMetadata((double)0)),
            ImageHeightProperty = DependencyProperty.Register(nameof(ImageHeight), typeof(double), typeof(MImage), new PropertyMetadata((double)0)),
            IsSizeAnimateProperty = DependencyProperty.Register(nameof(IsSizeAnimate), typeof(bool), typeof(MImage), new PropertyMetadata(false));

        /// <summary>
        /// 自定义Image控件ViewModel
        /// </summary>
        public MImageViewModel MImageViewModel = new MImageViewModel();

        /// <summary>
        /// Points the default style key at MImage so that a theme style keyed to this type is used
        /// instead of the ListBoxItem style.
        /// </summary>
        static MImage()=>DefaultStyleKeyProperty.OverrideMetadata(typeof(MImage), new FrameworkPropertyMetadata(typeof(MImage)));

        public ImageSource BaseImage { get => (ImageSource)GetValue(BaseImageProperty); set => SetValue(BaseImageProperty, value); }

        public double ImageWidth { get => (double)GetValue(ImageWidthProperty); set => SetValue(ImageWidthProperty, value); }

        public double ImageHeight { get => (double)GetValue(ImageHeightProperty); set => SetValue(ImageHeightProperty, value); }

        public bool IsSizeAnimate { get => (bool)GetValue(IsSizeAnimateProperty); set => SetValue(IsSizeAnimateProperty, value); }
        /// <summary>
        /// 获取图片宽高比例
        /// </summary>
        public double AspectRatio { get => ImageWidth / ImageHeight; }

        public string ImgUrl { get => imgUrlValue; private set => imgUrlValue = value; }private string imgUrlValue;
        /// <summary>
        /// 初始化加载图片
        /// </summary>
        public void InitImage(string imgUrl, double mwidth, double mheight)
        {
            // ImgUrl has a private setter, so only this method sets it; the URL-based LoadImage
            // reads it and has nothing to load until this has run.
            ImgUrl = imgUrl;
            // These natural sizes feed AspectRatio, for example 800 and 600 give about 1.333, and
            // they are separate from the display size set later.
            ImageWidth = mwidth;
            ImageHeight = mheight;
        }
        /// <summary>
        /// 加载图片
        /// </summary>
        public void LoadImage(double mwidth, double mheight, bool allaway_load = true)
        {
            // With allaway_load true (the default) the image is rebuilt on every call; with false
            // an existing BaseImage is kept and only the size changes.
            if (allaway_load || BaseImage is null)
            {
                // The image is decoded at the display width mwidth rather than at its natural
                // width.
                BaseImage = MImageHelper.CreateImageSource(mwidth, ImgUrl);
            }
            // Runs whether or not the image was reloaded.
            UpdateImageSize(mwidth, mheight);
        }
        /// <summary>
        /// 加载图片
        /// </summary>
        public void LoadImage(double mwidth, double mheight, BitmapImage bitmapImage, bool allaway_load = true)
        {
            // Both branches resize the same way; the flag only decides whether bitmapImage
            // replaces the current source.
            if (allaway_load || BaseImage is null)
            {
                BaseImage = bitmapImage;
                UpdateImageSize(mwidth, mheight);
            }
            else
            {
                UpdateImageSize(mwidth, mheight);
            }
        }
        /// <summary>
        /// 加载图片
        /// </summary>
        public void LoadImage(double mwidth, double mheight, byte[] bitmapBytes, bool allaway_load = true)
        {
            if (allaway_load || BaseImage is null)
            {
                // As with the URL overload, the bytes are decoded at the display width.
                BaseImage = MImageHelper.ConvertByteArrayToBitMapImage(mwidth, bitmapBytes);
            }
            UpdateImageSize(mwidth, mheight);
        }
        /// <summary>
        /// 更新图片宽高
        /// </summary>
        public void UpdateImageSize(double mwidth, double mheight)
        {
            // Sets the control's own Width and Height and copies the same values into the view
            // model, so the two always hold the same display size.
            Width = mwidth;
            Height = mheight;
            MImageViewModel.ShowImageWidth = mwidth;
            MImageViewModel.ShowImageHeight = mheight;
        }
    }
}
