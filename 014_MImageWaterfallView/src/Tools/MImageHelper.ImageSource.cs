/*
 * Builds WPF bitmaps from a web address (read directly or downloaded on a pool thread) or from a
 * byte array, each decoded to a given pixel width, and searches the visual tree depth-first for
 * descendants of a given type. A markup extension, when evaluated on an AsyncUIContainer, replaces
 * that container's children with its held element on the container's own dispatcher. The bitmap
 * helpers and the tree search share no state, and each can be called alone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace MImageWaterfallView.Tools
{
    #region Commons
    public static partial class MImageHelper
    {
        /// <summary>
        /// Creates the image source.
        /// </summary>
        /// <returns>The image source.</returns>
        /// <param name="mwidth">Mwidth.</param>
        /// <param name="imgUrl">Img URL.</param>
        public static System.Windows.Media.Imaging.BitmapImage CreateImageSource(double mwidth, string imgUrl)
        {
            var bn = new System.Windows.Media.Imaging.BitmapImage();
            // Every property must be set between BeginInit and EndInit, because EndInit starts
            // loading with the settings then in place.
            bn.BeginInit();
            bn.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);
            // UriKind.Absolute makes a relative string such as "img/a.png" throw instead of
            // resolving against some base.
            bn.UriSource = new System.Uri(imgUrl, System.UriKind.Absolute);
            // The cast truncates, so 180.9 decodes at 180 pixels wide; height follows the aspect
            // ratio because DecodePixelHeight is left unset.
            bn.DecodePixelWidth = (int)mwidth;
            bn.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            bn.EndInit();
            return bn;
        }


        /// <summary>
        /// Creates the image source async.
        /// </summary>
        /// <returns>The image source async.</returns>
        /// <param name="mwidth">Mwidth.</param>
        /// <param name="imgUrl">Image URL.</param>
        public static Task<System.Windows.Media.Imaging.BitmapImage> CreateImageSourceAsync(double mwidth, string imgUrl)
        {
            //在Task.Run中运行的代码是在线程池管理的线程上运行的，而不是在主线程上运行的，并且会返回一个BitmapImage,不影响主线程
            return Task.Run(() =>
            {
                // The bitmap is created on the pool thread, so it belongs to that thread until it
                // is frozen below.
                var bn = new System.Windows.Media.Imaging.BitmapImage();
                byte[] data;
                using (var client = new System.Net.WebClient())
                {
                    client.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);
                    // DownloadData blocks this pool thread, not the caller, until the whole body
                    // has arrived; the client is disposed once the bytes are in hand.
                    data = client.DownloadData(new System.Uri(imgUrl, System.UriKind.Absolute));
                }
                bn.BeginInit();
                bn.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);
                // With CacheOption.OnLoad, EndInit reads the whole stream, so the pixels exist
                // before the method returns.
                bn.StreamSource = new System.IO.MemoryStream(data);
                bn.DecodePixelWidth = (int)mwidth;
                bn.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bn.EndInit();
                // Freezing makes the bitmap read-only and usable from the UI thread even though it
                // was built on a pool thread; an unfrozen one would throw there.
                if (bn.CanFreeze)
                {
                    bn.Freeze();
                }
                return bn;
            });
        }
        /// <summary>
        /// Finds the visual children.
        /// </summary>
        /// <returns>The visual children.</returns>
        /// <param name="depObj">Dep object.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            // A null root yields an empty sequence rather than throwing.
            if (depObj != null)
            {
                // Pre-order depth-first: a matching child is yielded before any of its own
                // matching descendants, and the search goes past a match into its subtree.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T target)
                    {
                        yield return target;
                    }

                    foreach (T childOfChild in child.FindVisualChildren<T>())
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the visual child.
        /// </summary>
        /// <returns>The visual child.</returns>
        /// <param name="obj">Object.</param>
        /// <typeparam name="childItem">The 1st type parameter.</typeparam>
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            // Unlike FindVisualChildren, this stops at the first match in depth-first order and
            // does not look below a matching child.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            // No descendant of the requested type anywhere under obj gives null.
            return null;
        }


        /// <summary>
        /// Converts the byte array to bit map image.
        /// </summary>
        /// <returns>The byte array to bit map image.</returns>
        /// <param name="mwidth">Mwidth.</param>
        /// <param name="imageByteArray">ImageByteArray.</param>
        public static System.Windows.Media.Imaging.BitmapImage ConvertByteArrayToBitMapImage(double mwidth, byte[] imageByteArray)
        {
            var bn = new System.Windows.Media.Imaging.BitmapImage();
            // The stream is disposed right after EndInit, which works only because OnLoad copies
            // the decoded pixels during EndInit.
            using (var stream = new System.IO.MemoryStream(imageByteArray))
            {
                bn.BeginInit();
                bn.DecodePixelWidth = (int)mwidth;
                bn.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bn.StreamSource = stream;
                bn.EndInit();
            }
            return bn;
        }
    }

    /// <summary>
    /// Bind extension.
    /// </summary>
    public class MapleBindExtension : System.Windows.Markup.MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Outside a XAML evaluation context the service can be missing, so the null check
            // keeps this from throwing.
            var target = serviceProvider.GetService(typeof(System.Windows.Markup.IProvideValueTarget)) as System.Windows.Markup.IProvideValueTarget;
            if (target == null) return null;    //获取不到绑定目标对象，直接返回

            var container = target.TargetObject as AsyncUIContainer;    //只能给AsyncUIContainer类的异步模拟子元素绑定
            if (container == null) return null;

            //使用容器的UIDispatcher执行
            container.UIDispatcher.Invoke(new Action(() =>
            {
                // Clearing first leaves the held element as the container's only child.
                container.Children.Clear();
                container.Children.Add(_element);
            }));

            // Null is returned in every case, so the property this extension sits on receives null
            // as its value.
            return null;
        }

        private UIElement _element;
    }
    #endregion
}
