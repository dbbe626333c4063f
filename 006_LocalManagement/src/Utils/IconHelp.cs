/*
 * Turns a path into a frozen WPF BitmapSource of the shell icon for it. GetIIcon gets the system
 * image-list index through SHGetFileInfo. GetIntPtr2 picks an image list by requested size and
 * extracts the icon handle at that index. GetSystemIconByPath copies that icon into a GDI bitmap
 * and then into a BitmapSource, releases both native handles in finally, and returns null on any
 * exception.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LocalManagement.Utils
{
    public class IconHelp
    {
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint SHGFI_SYSICONINDEX = 0x4000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        static int GetIIcon(object filePath)
        {
            var fileInfo = new SHFILEINFO();
            // With the use-file-attributes flag the shell resolves the icon from the path alone.
            // The return value is ignored, so on failure iIcon keeps its default 0.
            Shell32.SHGetFileInfo((string) filePath, 0, ref fileInfo, (uint) Marshal.SizeOf(fileInfo),
                SHGFI_SYSICONINDEX | SHGFI_USEFILEATTRIBUTES);
            return fileInfo.iIcon;
        }

        static IntPtr GetIntPtr2(int size, int idx)
        {
            Guid liid = new Guid("46EB5926-582E-4017-9FDF-E8998DAA0950");
            int iImageListSize = Shell32.SHIL_SMALL;

            // The checks accumulate and the last match wins: size 48 gives small, 100 large, 200
            // extra-large, 300 jumbo.
            if (size >= 64)
                iImageListSize = Shell32.SHIL_LARGE;
            if (size >= 128)
                iImageListSize = Shell32.SHIL_EXTRALARGE;
            if (size >= 256)
                iImageListSize = Shell32.SHIL_JUMBO;

            IImageList iImageList = null;
            Shell32.SHGetImageList(iImageListSize, ref liid, ref iImageList);

            IntPtr hIcon = IntPtr.Zero;
            // If no image list was obtained, hIcon stays zero.
            if (iImageList != null)
            {
                iImageList.GetIcon(idx, Shell32.ILD_IMAGE | Shell32.ILD_TRANSPARENT, ref hIcon);
            }

            return hIcon;
        }
        public static BitmapSource GetSystemIconByPath(int iconSize, string path)
        {
            BitmapSource bitmapSource = null;
            IntPtr hIcon = IntPtr.Zero;
            IntPtr hBitmap = IntPtr.Zero;
            try
            {
               hIcon = GetIntPtr2(iconSize, GetIIcon(path));
               // Icon.FromHandle does not take ownership of the handle, which is why DestroyIcon
               // runs in finally.
               using (var icon = Icon.FromHandle(hIcon))
               using (var clone = (Icon) icon.Clone())
               using (var bmp = clone.ToBitmap())
               {
                   // GetHbitmap creates a GDI bitmap that the caller must free, done through
                   // DeleteObject below.
                   hBitmap = bmp.GetHbitmap();
                   var bitmap = Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                   // Freezing makes the bitmap read-only and usable from other threads.
                   bitmap.Freeze();
                   bitmapSource = bitmap;
               }
            }
            catch (Exception ex)
            {
                bitmapSource = null;
            }
            finally
            {
                if (hBitmap != IntPtr.Zero)
                    DeleteObject(hBitmap);
                if (hIcon != IntPtr.Zero)
                    DestroyIcon(hIcon);
            }
            return bitmapSource;
        }
    }
}
