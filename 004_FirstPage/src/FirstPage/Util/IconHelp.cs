/*
 * Turns a file path into a frozen WPF BitmapSource of the icon the Windows shell shows for it.
 * SHGetHeaderIcon gets the path's index in the system image list. GetHIcon picks an image list by
 * requested size and takes an HICON at that index. GetSystemIconByPath converts that handle
 * through a GDI+ Bitmap and an HBITMAP, then frees both native handles.
 */
using PelneZa.File;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace FirstPage.Util
{
    /// <summary>
    /// 获取icon类
    /// </summary>
    public class IconHelp
    {
        #region 获取SHGetIMAGEList
        /// <summary>
        /// With SHGFI_USEFILEATTRIBUTES and zero attributes, the shell resolves the icon from the
        /// path's name instead of reading the file, so the path need not exist; only the image-list
        /// index is kept.
        /// </summary>
        private static int SHGetHeaderIcon(string path)
        {
            uint SHGFI_SYSICONINDEX = 0x4000; // get system icon index
            uint SHGFI_USEFILEATTRIBUTES = 0x10;
            SHFILEINFO shfi = new SHFILEINFO();
            Shell32.SHGetFileInfo(path, 0, ref shfi, (uint)Marshal.SizeOf(shfi),
                             SHGFI_USEFILEATTRIBUTES | SHGFI_SYSICONINDEX);
            return shfi.iIcon;
        }
        public static BitmapSource GetSystemIconByPath(int iconSize, string path)
        {

            try
            {
                IntPtr hIcon = GetHIcon(iconSize, SHGetHeaderIcon(path));
                IntPtr hBitmap = IntPtr.Zero;
                try
                {
                    // Icon.FromHandle does not own hIcon, so the clone is disposed by using while
                    // the original handle is released separately with DestroyIcon in finally.
                    using (Icon icon = (Icon)Icon.FromHandle(hIcon).Clone())
                    using (Bitmap bitmap = icon.ToBitmap())
                    {
                        // GetHbitmap creates a GDI bitmap that GDI+ never frees; finally deletes
                        // it once WPF has copied the pixels.
                        hBitmap = bitmap.GetHbitmap();
                        BitmapSource result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                                                                 IntPtr.Zero,
                                                                 System.Windows.Int32Rect.Empty,
                                                                 System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        result.Freeze();
                        return result;
                    }
                }
                finally
                {
                    if (hBitmap != IntPtr.Zero)
                        DeleteObject(hBitmap);
                    if (hIcon != IntPtr.Zero)
                        DestroyIcon(hIcon);
                }
            }
            catch (Exception)
            {
                // Any failure in lookup or conversion yields null, so callers must handle a
                // missing icon.
                return null;
            }

        }


        //定义大图标大小
        private const int SHIL_LARGE = 0x0;//32*32
        private const int SHIL_SMALL = 0x1;//16*16
        private const int SHIL_EXTRALARGE = 0x2;//48*48
        private const int SHIL_JUMBO = 0x4;//256*256
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        private static IntPtr GetHIcon(int iconSize, int iImage)
        {
            IImageList spiml = null;
            Guid guil = new Guid(IID_IImageList);

            // Sizes of 256 and up select SHIL_JUMBO, 128 and up SHIL_EXTRALARGE, 64 and up
            // SHIL_LARGE, 32 and up SHIL_SMALL; smaller sizes keep this starting value. For
            // example, iconSize 100 gives SHIL_LARGE.
            int flag = 16;
            if (iconSize >= 256)
                flag = SHIL_JUMBO;
            else if (iconSize >= 128)
                flag = SHIL_EXTRALARGE;
            else if (iconSize >= 64)
                flag = SHIL_LARGE;
            else if (iconSize >= 32)
                flag = SHIL_SMALL;

            Shell32.SHGetImageList(flag, ref guil, ref spiml);

            IntPtr hIcon = System.IntPtr.Zero;
            if (spiml != null)
                spiml.GetIcon(iImage, 33, ref hIcon);
            return hIcon;
        }


        private const string IID_IImageList = "46EB5926-582E-4017-9FDF-E8998DAA0950";
        #endregion


    }
}
