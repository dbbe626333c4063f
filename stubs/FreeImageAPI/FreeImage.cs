// Stand-in for FreeImageAPI (FreeImage.NET), which is not served: the members the code calls,
// handing on to the native FreeImage library through P/Invoke.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
    public struct FIBITMAP
    {
        private IntPtr data;

        public bool IsNull
        {
            get { return data == IntPtr.Zero; }
        }
    }

    public enum FREE_IMAGE_TYPE
    {
        FIT_UNKNOWN = 0,
        FIT_BITMAP = 1
    }

    public enum FREE_IMAGE_TMO
    {
        FITMO_REINHARD05 = 1
    }

    public static class FreeImage
    {
        private const string FreeImageLibrary = "FreeImage";

        // FREE_IMAGE_FORMAT.FIF_UNKNOWN
        private const int FIF_UNKNOWN = -1;

        public static FIBITMAP LoadEx(string filename)
        {
            int format = GetFileType(filename, 0);
            if (format == FIF_UNKNOWN)
                format = GetFIFFromFilename(filename);
            if (format == FIF_UNKNOWN || !FIFSupportsReading(format))
                return new FIBITMAP();
            return Load(format, filename, 0);
        }

        public static void UnloadEx(ref FIBITMAP dib)
        {
            if (!dib.IsNull)
            {
                Unload(dib);
                dib = new FIBITMAP();
            }
        }

        public static Bitmap GetBitmap(FIBITMAP dib)
        {
            if (dib.IsNull)
                throw new ArgumentNullException(nameof(dib));

            uint bpp = GetBPP(dib);
            if (GetImageType(dib) != FREE_IMAGE_TYPE.FIT_BITMAP || (bpp != 24 && bpp != 32))
            {
                FIBITMAP converted = ConvertTo24Bits(dib);
                if (converted.IsNull)
                    return null;
                try
                {
                    return GetBitmap(converted);
                }
                finally
                {
                    UnloadEx(ref converted);
                }
            }

            int width = (int)GetWidth(dib);
            int height = (int)GetHeight(dib);
            var bitmap = new Bitmap(width, height, bpp == 32 ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            try
            {
                // Both keep pixels as B, G, R(, A); FreeImage stores rows bottom-up, GDI+ top-down.
                ConvertToRawBits(data.Scan0, dib, data.Stride, bpp, 0x00FF0000, 0x0000FF00, 0x000000FF, true);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetWidth")]
        public static extern uint GetWidth(FIBITMAP dib);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetHeight")]
        public static extern uint GetHeight(FIBITMAP dib);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetBPP")]
        public static extern uint GetBPP(FIBITMAP dib);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetImageType")]
        public static extern FREE_IMAGE_TYPE GetImageType(FIBITMAP dib);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_MakeThumbnail")]
        public static extern FIBITMAP MakeThumbnail(FIBITMAP dib, int max_pixel_size, bool convert);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_ConvertTo24Bits")]
        public static extern FIBITMAP ConvertTo24Bits(FIBITMAP dib);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_ToneMapping")]
        public static extern FIBITMAP ToneMapping(FIBITMAP dib, FREE_IMAGE_TMO tmo, double first_param, double second_param);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetFileType")]
        private static extern int GetFileType(string filename, int size);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_GetFIFFromFilename")]
        private static extern int GetFIFFromFilename(string filename);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_FIFSupportsReading")]
        private static extern bool FIFSupportsReading(int fif);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_Load")]
        private static extern FIBITMAP Load(int fif, string filename, int flags);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_Unload")]
        private static extern void Unload(FIBITMAP dib);

        [DllImport(FreeImageLibrary, EntryPoint = "FreeImage_ConvertToRawBits")]
        private static extern void ConvertToRawBits(IntPtr bits, FIBITMAP dib, int pitch, uint bpp,
            uint red_mask, uint green_mask, uint blue_mask, bool topdown);
    }
}
