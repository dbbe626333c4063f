using System;
using System.Drawing;
using System.Drawing.Imaging;
using PelneZa;

namespace LocalManagement.Utils
{
    /// <summary>
    /// Cover-image cropping for uploads.
    /// </summary>
    public static class CutImageUtil
    {
        /// <summary>
        /// Writes the cover picture as a PNG at thumbnailPath and reports its size; false when the
        /// picture can't be read or written. The picture is kept whole: no crop rule is known here.
        /// </summary>
        public static bool LykRuleCropImage(string originalImagePath, string thumbnailPath, out int width, out int height)
        {
            width = 0;
            height = 0;
            try
            {
                using (var img = new Bitmap(originalImagePath))
                {
                    img.Save(thumbnailPath, ImageFormat.Png);
                    width = img.Width;
                    height = img.Height;
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
                return false;
            }
        }
    }
}
