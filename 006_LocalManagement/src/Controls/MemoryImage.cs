/*
 * A WPF Image that loads a local picture file whenever MemoryImageUrl changes, and shows either
 * the whole picture or a ratio-keeping thumbnail. ImageSize, IsOriginalSize, ContainerWidth,
 * ContainerHeight and the current Stretch are read only at that moment, so changing them later
 * does not reload the picture. They must be set before the URL. The loading work is handed to
 * ExecuteTask and awaited. The result is applied only if the URL has not changed in the meantime.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LocalManagement.Controls {
  public class MemoryImage : System.Windows.Controls.Image {

    public static readonly DependencyProperty MemoryImageUrlProperty =
        DependencyProperty.Register("MemoryImageUrl", typeof(string), typeof(MemoryImage),
            new PropertyMetadata(
                "", new PropertyChangedCallback(async (obj, e) => {
                  MemoryImage i = (MemoryImage)obj;
                  string fileName = e.NewValue as string;
                  // A null or empty URL clears the picture by setting an empty BitmapImage, and no
                  // load is started.
                  if (string.IsNullOrEmpty(fileName)) {
                    i.Source = new BitmapImage();
                    return;
                  }
                  // The control's values are copied into locals here, so the delegate given to
                  // ExecuteTask uses only these copies and never touches the control. This also
                  // means a change made during the await cannot affect this load.
                  int imageSize = i.ImageSize;
                  bool isOriginalSize = i.IsOriginalSize;
                  int containerWidth = i.ContainerWidth;
                  int containerHeight = i.ContainerHeight;
                  System.Windows.Media.Stretch currentStretch = i.Stretch;
                  // Anything from the first '?' on is dropped, so "C:\a.jpg?v=2" becomes
                  // "C:\a.jpg". A '?' at index 0 is left as it is.
                  int queryIndex = fileName.IndexOf('?');
                  if (queryIndex > 0) {
                    fileName = fileName.Substring(0, queryIndex);
                  }
                  System.Tuple<System.Windows.Media.Imaging.BitmapSource,
                                System.Windows.Media.Stretch>
                      result = await PelneZa.NasUtil.ExecuteTask<
                          System.Tuple<System.Windows.Media.Imaging.BitmapSource,
                                       System.Windows.Media.Stretch>>(() => {
                        System.Windows.Media.Stretch stretch = currentStretch;
                        // When at least one limit is set, Stretch becomes Uniform if the picture
                        // exceeds a limited side, and None otherwise. For example, with
                        // ContainerWidth 300 and ContainerHeight 0, an 800x600 image gets Uniform,
                        // while a 200x900 image gets None because its height is not limited. When
                        // both limits are 0, the control's own Stretch is kept.
                        if (containerWidth > 0 || containerHeight > 0) {
                          System.Windows.Size pixelSize =
                              PelneZa.ImageUtil.GetImageSize(fileName);
                          if ((containerWidth > 0 && pixelSize.Width > containerWidth) ||
                              (containerHeight > 0 && pixelSize.Height > containerHeight)) {
                            stretch = System.Windows.Media.Stretch.Uniform;
                          } else {
                            stretch = System.Windows.Media.Stretch.None;
                          }
                        }
                        if (isOriginalSize) {
                          return Tuple.Create(PelneZa.ImageUtil.GetOriginalPicture(fileName),
                                              stretch);
                        } else {
                          // The thumbnail is built at ImageSize (375 by default) and keeps the
                          // picture's aspect ratio.
                          DependNetLib.FreeImageUtil.ThumbnailGenerationOptions thumbnailOptions =
                              new DependNetLib.FreeImageUtil.ThumbnailGenerationOptions(
                                  imageSize, DependNetLib.FreeImageUtil.ThumbnailGenerationFlags.KeepRatio);
                          bool imageCorrupted = false;
                          return Tuple.Create(
                              PelneZa.ImageUtil.GetThumbnail(
                                  fileName, 1, thumbnailOptions, out imageCorrupted),
                              stretch);
                        }
                      });
                  // If the URL was changed during the await, a later callback owns the control, so
                  // this result is dropped. The check compares the unstripped value, query part
                  // included.
                  if (!string.Equals(e.NewValue as string, i.MemoryImageUrl)) {
                    return;
                  }
                  i.Source = result.Item1;
                  i.Stretch = result.Item2;
                })));

    public static readonly DependencyProperty ImageSizeProperty =
        DependencyProperty.Register(
            "ImageSize", typeof(int), typeof(MemoryImage), new PropertyMetadata(375));

    public static readonly DependencyProperty IsOriginalSizeProperty =
        DependencyProperty.Register("IsOriginalSize", typeof(bool), typeof(MemoryImage),
                                    new PropertyMetadata(false));

    public static readonly DependencyProperty ContainerWidthProperty =
        DependencyProperty.Register("ContainerWidth", typeof(int), typeof(MemoryImage),
                                    new PropertyMetadata(0));

    public static readonly DependencyProperty ContainerHeightProperty =
        DependencyProperty.Register("ContainerHeight", typeof(int), typeof(MemoryImage),
                                    new PropertyMetadata(0));

    static MemoryImage() {
      // The control then looks up a style keyed to MemoryImage instead of inheriting Image's
      // default style.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(MemoryImage),
                                               new FrameworkPropertyMetadata(typeof(MemoryImage)));
    }

    /// <summary>
    /// 图片的本地绝对地址
    /// </summary>
    public string MemoryImageUrl {
      get { return (string)GetValue(MemoryImageUrlProperty); }
      set { SetValue(MemoryImageUrlProperty, value); }
    }

    /// <summary>
    /// 缩略图的大小
    /// </summary>
    public int ImageSize {
      get { return (int)GetValue(ImageSizeProperty); }
      set { SetValue(ImageSizeProperty, value); }
    }
    /// <summary>
    /// 容器的宽度（限制图片的宽度，导致图片宽度的缩放），如果为0代表没有限制
    /// </summary>
    public int ContainerWidth {
      get { return (int)GetValue(ContainerWidthProperty); }
      set { SetValue(ContainerWidthProperty, value); }
    }

    /// <summary>
    /// 容器的高度（限制图片的高度，导致图片高度的缩放），如果为0代表没有限制
    /// </summary>
    public int ContainerHeight {
      get { return (int)GetValue(ContainerHeightProperty); }
      set { SetValue(ContainerHeightProperty, value); }
    }

    public bool IsOriginalSize {
      get { return (bool)GetValue(IsOriginalSizeProperty); }
      set { SetValue(IsOriginalSizeProperty, value); }
    }
    public MemoryImage() {
    }
  }
}
