/*
 * Displays an image named by a URL, loading it through an on-disk cache. Setting CacheImageUrl
 * starts a lookup on the shared TaskExImage scheduler, and a cache hit is shown at once. On a
 * miss, the image is downloaded when online or copied otherwise, a thumbnail may be made, and the
 * bitmap is then shown. Each step checks that the control still holds the same URL before it sets
 * Source, so stale loads are dropped.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using LocalManagement.Utils;
using PelneZa;
using Utils;

namespace LocalManagement.Controls;

public partial class CacheImage : Image
{
    /// <summary>
    /// Read only when CacheImageUrl changes, where it chooses download over file copy, so it must
    /// be set before the URL to affect that load.
    /// </summary>
    public static readonly DependencyProperty IsOnlineProperty = DependencyProperty.Register("IsOnline", typeof(bool), typeof(CacheImage), new PropertyMetadata(false));

    public bool IsOnline
    {
        get { return (bool) GetValue(IsOnlineProperty); }
        set { SetValue(IsOnlineProperty, value); }
    }

    /// <summary>
    /// Also read only at URL change; when true the fixed-size thumbnail is skipped, and the flag is
    /// passed into every cache path lookup.
    /// </summary>
    public static readonly DependencyProperty IsInspirationProperty = DependencyProperty.Register("IsInspiration", typeof(bool), typeof(CacheImage), new PropertyMetadata(false));

    public bool IsInspiration
    {
        get { return (bool) GetValue(IsInspirationProperty); }
        set { SetValue(IsInspirationProperty, value); }
    }

    // 图片连接
    public static readonly DependencyProperty CacheImageUrlProperty = DependencyProperty.Register("CacheImageUrl", typeof(string), typeof(CacheImage), new PropertyMetadata("", CacheImageUrlPropertyChangedCallback));

    public string CacheImageUrl
    {
        get { return (string) GetValue(CacheImageUrlProperty); }
        set { SetValue(CacheImageUrlProperty, value); }
    }

    /// <summary>
    /// One scheduler shared by all instances; it runs both the cache lookups and the download work.
    /// </summary>
    public static TaskSchedulerEx TaskExImage = new TaskSchedulerEx(5, 50);

    /// <summary>
    /// Property-changed callbacks are synchronous, so this async void wrapper starts the loading
    /// task.
    /// </summary>
    private static async void CacheImageUrlPropertyChangedCallback(object e, DependencyPropertyChangedEventArgs i)
        => await CacheImageUrlPropertyChangedCallbackTask(e, i);

    private static async Task CacheImageUrlPropertyChangedCallbackTask(object e, DependencyPropertyChangedEventArgs i)
    {
        var memoryImage = (CacheImage) e;
        var url = i.NewValue as string;
        var isOnline = memoryImage.IsOnline;
        var isInspiration = memoryImage.IsInspiration;

        if (string.IsNullOrEmpty(url))
        {
            memoryImage.Source = null;
            return;
        }

        var isFixedSize = GlobalCache.IsFixedSize;
        if (isInspiration)
            isFixedSize = false;

        var result = await LoadCachedImageAsync(url, isOnline, isInspiration, isFixedSize, memoryImage);
        // True means the cache hit or the URL is a default cover; either way Source is already
        // set, unless the URL changed meanwhile.
        if (result.Item1)
            return;

        // Not awaited, so the callback finishes while the download runs. Item2 is the path the
        // cache lookup checked, and the finished image is read back from that same path.
        _ = LoadImageAsync(url, isOnline, isInspiration, isFixedSize, memoryImage, result.Item2);
    }

    private static async Task<Tuple<bool, string, BitmapSource>> LoadCachedImageAsync(string url, bool isOnline, bool isInspiration, bool isFixedSize, CacheImage memoryImage)
    {
        var result = await TaskExImage.Run<Tuple<bool, string, BitmapSource>>(() =>
        {
            // A default cover returns true with no bitmap, so the caller sets Source to null and
            // stops.
            if (GlobalCache.PictureIsDefaultCover2(url))
                return Tuple.Create(true, "", null as BitmapSource);

            var cachePath = GlobalCache.GetCacheImageUrl(isFixedSize, url, "缓存图.cache", isInspiration);
            if (File.Exists(cachePath))
            {
                BitmapSource image = ImageUtil.GetBitmapImage(cachePath);
                return Tuple.Create(true, cachePath, image);
            }

            return Tuple.Create(false, cachePath, null as BitmapSource);
        });

        // The URL may have changed during the await, for example when the control is reused for
        // another URL, and then this bitmap must not be shown.
        if (result.Item1 && memoryImage.CacheImageUrl == url)
            memoryImage.Source = result.Item3;

        return result;
    }

    private static async Task LoadImageAsync(string url, bool isOnline, bool isInspiration, bool isFixedSize, CacheImage memoryImage, string imgPath)
    {
        // Run yields a Task<Task<BitmapSource>> because the delegate is async; the first await
        // unwraps it and the second waits for the download.
        var imgCache = await await TaskExImage.Run<Task<BitmapSource>>(async () =>
        {
            if (GlobalCache.PictureIsDefaultCover2(url))
                return null;

            // The full-size file always goes to the non-fixed-size path, and an existing one is
            // reused without downloading it again.
            var cachePath = GlobalCache.GetCacheImageUrl(false, url, "缓存图.cache", isInspiration);

            if (!File.Exists(cachePath))
            {
                bool isExists;
                if (isOnline)
                    isExists = await WebDownloadUtil.DownloadImageAsync(url, cachePath);
                else
                    isExists = NasUtil.CopyFile(url, cachePath);

                if (!isExists)
                    return null;
            }

            var isImageReady = true;
            // imgPath was built with the same isFixedSize flag, so when a thumbnail is made here,
            // it is the file loaded below.
            if (isFixedSize)
            {
                var thumbnailPath = GlobalCache.GetCacheImageUrl(true, url, "缓存图.cache", isInspiration);
                isImageReady = ImageUtil.MakeThumbnail(cachePath, thumbnailPath, 325, 254, "Width");
            }

            if (isImageReady)
                return ImageUtil.GetBitmapImage(imgPath);

            return null;
        });

        // A failed download or thumbnail leaves imgCache null, which clears Source if the URL is
        // unchanged.
        if (memoryImage.CacheImageUrl == url)
            memoryImage.Source = imgCache;
    }
}
