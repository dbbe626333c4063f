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
    /// <summary>
    /// Holds static helpers only. Being abstract, it cannot be instantiated, but it can still be
    /// subclassed.
    /// </summary>
    public abstract class ImageUtil
    {
        /// <summary>
        /// readonly fixes only the reference. The list itself is shared and mutable, so an Add or
        /// Remove anywhere changes it for every caller.
        /// </summary>
        public static readonly List<string> PictureExtensions = new List<string> { ".jpg", ".webp", "*.png", "*.jpeg", "*.bmp", "*.gif", "*.emf", "*.exif", "*.ico", "*.tiff", "*.rle", "*.tif", "*.dib", };

        /// <summary>
        /// NoInlining stops the JIT from folding a method into its callers, so each method here
        /// keeps its own stack-trace frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string>? GetPicturesByDir(string dir, bool isOnlyTop)
        {
            // The result type is nullable, so callers must treat null separately from an empty
            // list.
            return null;
        }

        /// <summary>
        /// paths is declared nullable, so null is a valid argument. The result type is not
        /// nullable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> GetPictures(List<string>? paths, bool isVerifyExist)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetMaxSuFileThumbnail(string filePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource IconToBitmapSource(Icon icon)
        {
            return null;
        }

        /// <summary>
        /// actualSize is optional. Null means no size was given, which is not the same as zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource PathToBitmapSource(string picturePath, int? actualSize = (null))
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SaveBitmapSourceToFile(BitmapSource bitmapSource, string filePath, bool isJpg)
        {
            return true;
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
            // An out parameter must be assigned on every return path, so it is set before
            // returning.
            isSpecialType = false;
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapSource GetOriginalPicture(string filePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Size GetImageSize(string picture)
        {
            // default(Size) is 0 by 0. Size.Empty is different: its sides are negative infinity.
            return default(System.Windows.Size);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CanReadFile(string filePath, int retriesCount)
        {
            return true;
        }

        /// <summary>
        /// filePath and options are dynamic, so member access on them binds at run time. A wrong
        /// type throws a binder exception instead of failing to compile.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource LoadThumbnail(dynamic filePath, int retriesCount, dynamic options, out System.Windows.Size size, out bool isSpecialType)
        {
            size = default(System.Windows.Size);
            isSpecialType = false;
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource GenerateThumbnailForFile(string filePath, ThumbnailGenerationOptions options)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource LoadFullSizeImage(dynamic filePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static BitmapSource GenerateFullSizeImageForFile(string filePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool MakeThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage GetWebpBitmapImage(string imagePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage GetBitmapImage(string imagePath)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage GetBitmapImage(byte[] bytes)
        {
            return null;
        }

        /// <summary>
        /// This path overload returns BitmapSource, while the byte overload returns BitmapImage.
        /// Call sites cannot swap them freely.
        /// </summary>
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
