/*
 * Turns image files that FreeImage can read into frozen WPF BitmapSource objects, either as
 * thumbnails or at full size, and reads their pixel dimensions. Each public method goes through
 * LoadFIBitmapFromFile, which probes the file, loads a FIBITMAP and passes it to a callback. From
 * then on the callback's path owns the native bitmap and must unload it. Pixels move from FIBITMAP
 * to a 24-bit FIBITMAP, then a GDI+ Bitmap, an HBITMAP and a BitmapSource, and each step frees the
 * one before it. Most failures are swallowed and come back as null or a 0×0 size.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using FreeImageAPI;
using System.Drawing;

namespace DependNetLib.FreeImageUtil
{
    public class FreeImageThumbnailReader
    {
        public BitmapSource GenerateThumbnailForFile(string filePath, int previewThumbBigSide, int flags)
        {
            // The int is cast with no range check, so values outside 0–2 still become a
            // ThumbnailGenerationFlags.
            ThumbnailGenerationOptions options = new ThumbnailGenerationOptions(previewThumbBigSide,
                (ThumbnailGenerationFlags)flags);

            // ret stays null when the file cannot be read, FreeImage cannot load it, or the
            // callback throws, because LoadFIBitmapFromFile catches every exception.
            BitmapSource ret = null;
            LoadFIBitmapFromFile(filePath, fiBitmap =>
            {
                ret = GenerateThumbnailForBitmap(filePath, fiBitmap, options);
            });
            return ret;
        }

        public BitmapSource GenerateFullSizeImageForFile(string filePath)
        {
            //Load FIBITMAP and use it to generate full size image
            BitmapSource ret = null;
            LoadFIBitmapFromFile(filePath, fiBitmap => { ret = GenerateFullSizeImageForBitmap(filePath, fiBitmap); });
            return ret;
        }

        public System.Windows.Size GetImageSize(string filePath)
        {
            var imageSize = new System.Windows.Size(0, 0);
            // The lambda writes into the captured local itself, not a copy, so the new width and
            // height are what gets returned below.
            LoadFIBitmapFromFile(filePath, fiBitmap =>
            {
                imageSize.Width = FreeImage.GetWidth(fiBitmap);
                imageSize.Height = FreeImage.GetHeight(fiBitmap);
                // No other method receives this bitmap, so this callback must free it itself.
                FreeImage.UnloadEx(ref fiBitmap);
            });
            return imageSize;
        }

        private void LoadFIBitmapFromFile(string filePath, Action<FIBITMAP> onSuccess)
        {
            try
            {
                // An unreadable file returns before any native load, leaving the caller's result
                // at its default.
                if (!CanReadFile(filePath))
                    return;

                FIBITMAP fiBitmap = FreeImage.LoadEx(filePath);
                // A null handle means FreeImage could not load the file; the callback is skipped
                // and nothing needs unloading.
                if (!fiBitmap.IsNull)
                    onSuccess(fiBitmap);
            }
            catch (Exception)
            {
            }
        }

        private BitmapSource GenerateThumbnailForBitmap(string filePath, FIBITMAP fiBitmap, ThumbnailGenerationOptions options)
        {

            FIBITMAP fiThumbnail;
            try
            {
                // MakeThumbnail keeps the aspect ratio and bounds the longer side: 4000×2000 with
                // a limit of 256 gives 256×128.
                fiThumbnail = FreeImage.MakeThumbnail(fiBitmap, options.PreviewThumbBigSide, true);
            }
            finally
            {
                // The source bitmap is freed even if MakeThumbnail throws. fiThumbnail then
                // belongs to TryConvertTo24BPPGdiBitmap, which frees it.
                FreeImage.UnloadEx(ref fiBitmap);
            }

            Bitmap thumbnail = TryConvertTo24BPPGdiBitmap(fiThumbnail);
            if (thumbnail == null)
                return null;

            BitmapSource ret = null;
            using (thumbnail)
            {
                ret = ToBitmapSource(thumbnail);
                // Freezing makes the image read-only, so it can be used from threads other than
                // the one that made it.
                ret.Freeze();
            }
            return ret;
        }

        private Bitmap TryConvertTo24BPPGdiBitmap(FIBITMAP dib)
        {
            Bitmap gdiBitmap;
            // FreeImage.GetBitmap builds a separate GDI+ Bitmap, which is why the FIBITMAP can be
            // freed straight after.
            if (FreeImage.GetBPP(dib) == 24)
            {
                gdiBitmap = FreeImage.GetBitmap(dib);
                FreeImage.UnloadEx(ref dib);
            }
            else
            {
                // Images that are not 24-bit are converted first. The input is freed either way,
                // and a failed conversion returns null.
                FIBITMAP convertedFiBitmap = FreeImage.ConvertTo24Bits(dib);
                FreeImage.UnloadEx(ref dib);
                if (convertedFiBitmap.IsNull)
                    return null;
                gdiBitmap = FreeImage.GetBitmap(convertedFiBitmap);
                FreeImage.UnloadEx(ref convertedFiBitmap);
            }
            return gdiBitmap;
        }

        private BitmapSource GenerateFullSizeImageForBitmap(string filePath, FIBITMAP fiBitmap)
        {
            BitmapSource ret = null;

            Bitmap gdiBitmap;
            // FIT_BITMAP is the standard pixel type; other types go through tone mapping to reach
            // a displayable bitmap.
            if (FreeImage.GetImageType(fiBitmap) == FREE_IMAGE_TYPE.FIT_BITMAP)
            {
                gdiBitmap = TryConvertTo24BPPGdiBitmap(fiBitmap);
            }
            else
            {
                gdiBitmap = TryToneMapBitmap(filePath, fiBitmap);
            }

            if (gdiBitmap != null)
            {
                using (gdiBitmap)
                {
                    ret = ToBitmapSource(gdiBitmap);
                    ret.Freeze();
                }
            }
            return ret;
        }

        private Bitmap TryToneMapBitmap(string filePath, FIBITMAP fiBitmap)
        {
            Bitmap ret = null;
            FIBITMAP convertedFiBitmap = ConvertToToneMappedFIBitmap(filePath, fiBitmap);
            if (!convertedFiBitmap.IsNull)
            {
                try
                {
                    ret = FreeImage.GetBitmap(convertedFiBitmap);
                }
                finally
                {
                    FreeImage.UnloadEx(ref convertedFiBitmap);
                }
            }
            return ret;
        }

        private FIBITMAP ConvertToToneMappedFIBitmap(string filePath, FIBITMAP fiBitmap)
        {
            try
            {
                return FreeImage.ToneMapping(fiBitmap, FREE_IMAGE_TMO.FITMO_REINHARD05, 0d, 0d);
            }
            finally
            {
                // The input is freed here even on success, so the caller owns only the tone-mapped
                // result.
                FreeImage.UnloadEx(ref fiBitmap);
            }
        }

        /// <summary>
        /// Tries up to retriesCount times to open the file for shared reading and read one byte,
        /// sleeping 50 ms after each failed try except the last. With 3, failures at tries 0 and 1
        /// sleep, and a failure at try 2 returns false. Exceptions other than IOException pass to
        /// the caller.
        /// </summary>
        private static bool CanReadFile(string filePath, int retriesCount = 1)
        {
            for (int i = 0; i < retriesCount; i++)
            {
                try
                {
                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        fileStream.ReadByte();
                        // Leaving through break still disposes the stream, since it sits inside
                        // the using block.
                        break;
                    }
                }
                catch (IOException)
                {
                    if (i == retriesCount - 1)
                        return false;

                    Thread.Sleep(50);
                }
            }
            return true;
        }

        private static BitmapSource ToBitmapSource(Bitmap source)
        {
            // The HBITMAP is a GDI handle the garbage collector does not track, so the finally
            // block deletes it on every path.
            IntPtr hBitmap = source.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(
                   hBitmap, IntPtr.Zero, Int32Rect.Empty,
                   BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                NativeMethods.DeleteObject(hBitmap);
            }
        }

    }
    /// <summary>
    /// Carries the caller's thumbnail size limit and flags as read-only values.
    /// </summary>
    public class ThumbnailGenerationOptions
    {
        public readonly int PreviewThumbBigSide;
        public readonly ThumbnailGenerationFlags ThumbnailGenerationFlags;

        public ThumbnailGenerationOptions(int previewThumbBigSide, ThumbnailGenerationFlags flags)
        {
            PreviewThumbBigSide = previewThumbBigSide;
            ThumbnailGenerationFlags = flags;
        }
    }
    /// <summary>
    /// The values 0, 1 and 2 match the int passed to GenerateThumbnailForFile.
    /// </summary>
    public enum ThumbnailGenerationFlags
    {
        Performance,
        Quality,
        KeepRatio
    }

}
