/*
 * Loads pictures from disk into WPF bitmaps, makes scaled JPEG thumbnails and saves bitmaps as
 * JPEG or PNG, mostly through FreeImage. The FreeImage read paths first call CanReadFile, which
 * retries a file another program has locked. They then hand the path to a new
 * FreeImageThumbnailReader: LoadThumbnail also reads the picture's size and reports a readable
 * file that gives no picture, while LoadFullSizeImage tries only once. MakeThumbnail uses
 * FreeImage's raw API and a GDI+ Bitmap instead. SaveBitmapSourceToFile, MakeThumbnail and the
 * byte-array GetBitmapImage log failures through LogUtil and return false or null instead of
 * throwing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using MatrixTransforms;
using DependNetLib.FreeImageUtil;

namespace PelneZa
{
    public abstract class ImageUtil
    {
        /// <summary>
        /// Entries keep the wildcard form "*.ext", so comparing them with Path.GetExtension needs
        /// the leading "*" removed. readonly fixes only the reference, so any caller can still
        /// change the list's contents.
        /// </summary>
        public static readonly List<string> PictureExtensions = new List<string> { "*.jpg", "*.webp", "*.png", "*.jpeg", "*.bmp", "*.gif", "*.emf", "*.exif", "*.ico", "*.tiff", "*.rle", "*.tif", "*.dib", };

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string>? GetPicturesByDir(string dir, bool isOnlyTop)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> GetPictures(List<string>? paths, bool isVerifyExist)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetMaxSuFileThumbnail(string filePath)
        {
            // A .max file's own thumbnail, written as a jpg among the temporary files; none for other files.
            if (!".max".Equals(System.IO.Path.GetExtension(filePath), System.StringComparison.OrdinalIgnoreCase))
                return null;
            // A new GUID name keeps separate calls from writing the same file. The jpg is left in
            // the temp folder for the caller.
            string thumbnailPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".jpg");
            // The pattern test fails for a null result or one that is not a BitmapSource. The path
            // is returned only if the jpg was also written.
            return DependNetLib.MaxAnalyze.GetMaxFileThumbnail(filePath, thumbnailPath) is BitmapSource thumbnail
                && SaveBitmapSourceToFile(thumbnail, thumbnailPath, true) ? thumbnailPath : null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource IconToBitmapSource(Icon icon)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource PathToBitmapSource(string picturePath, int? actualSize = (null))
        {
            // With a size the picture is read as a thumbnail whose longer side is that size.
            if (actualSize.HasValue)
                return GenerateThumbnailForFile(picturePath, new ThumbnailGenerationOptions(actualSize.Value, ThumbnailGenerationFlags.KeepRatio));
            // Without a size the picture comes at full resolution, after one readability check
            // with no retry.
            return GetOriginalPicture(picturePath);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SaveBitmapSourceToFile(BitmapSource bitmapSource, string filePath, bool isJpg)
        {
            try
            {
                // Only isJpg picks the format, not the extension of filePath, so a ".png" path
                // with isJpg true holds JPEG data.
                BitmapEncoder encoder = isJpg ? new JpegBitmapEncoder() : new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                // File.Create replaces any existing file. If encoding then throws, the created,
                // possibly empty file stays on disk and false is returned.
                using (var stream = System.IO.File.Create(filePath))
                    encoder.Save(stream);
                return true;
            }
            catch (System.Exception e)
            {
                LogUtil.Error(e);
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SaveBitmapImageIntoFile(BitmapImage bitmapImage, string filePath)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetClipboardImagePath()
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource GetThumbnail(string filePath, int retriesCount, ThumbnailGenerationOptions op,
            out bool isSpecialType)
        {
            // The size read by LoadThumbnail is dropped. Null with isSpecialType false means the
            // file could not be opened; null with true means it opened but gave no picture.
            return LoadThumbnail(filePath, retriesCount, op, out _, out isSpecialType);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource GetOriginalPicture(string filePath)
        {
            return LoadFullSizeImage(filePath);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Size GetImageSize(string picture)
        {
            // 0 by 0 when the file is no picture FreeImage can read.
            return new FreeImageThumbnailReader().GetImageSize(picture);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CanReadFile(string filePath, int retriesCount)
        {
            // A file another program is still writing is retried every 50 ms.
            for (int i = 0; i < retriesCount; i++)
            {
                try
                {
                    // FileShare.Read makes the open fail while another handle has the file open
                    // for writing. With retriesCount 3 a locked file gets three tries and two 50
                    // ms waits before false. With 0 or less, false comes at once without a try.
                    using (var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        fileStream.ReadByte();
                        return true;
                    }
                }
                catch (System.IO.IOException)
                {
                    // Only IOException is retried, and that includes FileNotFoundException, so a
                    // missing file is retried too. No wait follows the last try.
                    if (i < retriesCount - 1)
                        System.Threading.Thread.Sleep(50);
                }
            }
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource LoadThumbnail(dynamic filePath, int retriesCount, dynamic options, out System.Windows.Size size, out bool isSpecialType)
        {
            // Both outs are set first because the early return must leave them assigned, so an
            // unreadable file gives a 0 by 0 size and false.
            size = default(System.Windows.Size);
            isSpecialType = false;
            // Assigning the dynamic argument to string converts it at run time. A non-string
            // argument throws a RuntimeBinderException.
            string path = filePath;
            if (!CanReadFile(path, retriesCount))
                return null;
            // The size comes from its own reader, which opens the file again before the thumbnail
            // is made.
            size = GetImageSize(path);
            BitmapSource thumbnail = GenerateThumbnailForFile(path, (ThumbnailGenerationOptions)options);
            // A readable file that gives no picture is one FreeImage cannot decode.
            isSpecialType = thumbnail == null;
            return thumbnail;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource GenerateThumbnailForFile(string filePath, ThumbnailGenerationOptions options)
        {
            // The flags go to the reader as their int value.
            return new FreeImageThumbnailReader().GenerateThumbnailForFile(filePath, options.PreviewThumbBigSide, (int)options.ThumbnailGenerationFlags);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource LoadFullSizeImage(dynamic filePath)
        {
            string path = filePath;
            return CanReadFile(path, 1) ? GenerateFullSizeImageForFile(path) : null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource GenerateFullSizeImageForFile(string filePath)
        {
            return new FreeImageThumbnailReader().GenerateFullSizeImageForFile(filePath);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool MakeThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            // mode "Width": the given width, height by the picture's ratio; "Height": the reverse; else both as given.
            try
            {
                var fiBitmap = FreeImageAPI.FreeImage.LoadEx(originalImagePath);
                if (fiBitmap.IsNull)
                    return false;
                Bitmap original;
                try
                {
                    original = FreeImageAPI.FreeImage.GetBitmap(fiBitmap);
                }
                finally
                {
                    // The native FreeImage bitmap is freed in finally even if GetBitmap throws;
                    // after this only the GDI+ copy is used.
                    FreeImageAPI.FreeImage.UnloadEx(ref fiBitmap);
                }
                if (original == null)
                    return false;
                using (original)
                {
                    // Integer division truncates. An 800 by 600 picture with "Width" and width 200
                    // gives height 600 * 200 / 800 = 150. The mode match is case-sensitive, and
                    // any other mode can distort the ratio.
                    if (mode == "Width")
                        height = original.Height * width / original.Width;
                    else if (mode == "Height")
                        width = original.Width * height / original.Height;
                    // Max keeps each side at least 1 pixel: 4000 by 10 with width 100 gives 10 *
                    // 100 / 4000 = 0, raised to 1. This constructor draws original scaled to that
                    // size.
                    using (var thumbnail = new Bitmap(original, System.Math.Max(1, width), System.Math.Max(1, height)))
                    {
                        // GetFullPath first, because a bare name such as "t.jpg" has an empty
                        // directory part, which CreateDirectory rejects.
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(thumbnailPath)));
                        // The file is always JPEG, whatever the extension of thumbnailPath.
                        thumbnail.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
                return true;
            }
            catch (System.Exception e)
            {
                LogUtil.Error(e);
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage GetWebpBitmapImage(string imagePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage GetBitmapImage(string imagePath)
        {
            // ReadAllBytes runs outside the catch, so a file that exists but cannot be read throws
            // to the caller.
            return System.IO.File.Exists(imagePath) ? GetBitmapImage(System.IO.File.ReadAllBytes(imagePath)) : null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage GetBitmapImage(byte[] bytes)
        {
            // Read whole into memory (the file is not kept open) and frozen, so it can be shown from any thread.
            try
            {
                var image = new BitmapImage();
                using (var stream = new System.IO.MemoryStream(bytes))
                {
                    image.BeginInit();
                    // OnLoad makes EndInit decode at once. Otherwise decoding could wait until
                    // after the stream is disposed.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                }
                // Null or undecodable bytes throw before this point, are logged, and give null.
                image.Freeze();
                return image;
            }
            catch (System.Exception e)
            {
                LogUtil.Error(e);
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource WebpDecoder(string filePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage WebpDecoder(byte[] bytes)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void WebpDecoderSave(byte[] bytes, string savePath)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage WebpDecoderSave1(byte[] bytes, string savePath)
        {
            return null;
        }
    }
}
