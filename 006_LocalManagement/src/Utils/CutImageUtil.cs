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
        /// 封面宽高比（列表的固定比例，见 MyAddListViewModel）
        /// </summary>
        public const double CoverAspectRatio = 1.28;

        /// <summary>
        /// Cuts the middle of the cover picture to the list's cover ratio (width / height 1.28),
        /// writes it as a PNG at thumbnailPath and reports its size; false when the picture can't
        /// be read or written.
        /// </summary>
        public static bool LykRuleCropImage(string originalImagePath, string thumbnailPath, out int width, out int height)
        {
            width = 0;
            height = 0;
            try
            {
                using (var img = new Bitmap(originalImagePath))
                {
                    var cropWidth = img.Width;
                    var cropHeight = img.Height;
                    // Too wide: the sides are cut; too tall: the top and bottom are cut.
                    if (img.Width > img.Height * CoverAspectRatio)
                    {
                        cropWidth = Math.Max(1, (int)Math.Round(img.Height * CoverAspectRatio));
                    }
                    else
                    {
                        cropHeight = Math.Max(1, (int)Math.Round(img.Width / CoverAspectRatio));
                    }

                    var source = new Rectangle((img.Width - cropWidth) / 2, (img.Height - cropHeight) / 2, cropWidth, cropHeight);
                    using (var crop = new Bitmap(cropWidth, cropHeight))
                    {
                        using (var graphics = Graphics.FromImage(crop))
                        {
                            graphics.DrawImage(img, new Rectangle(0, 0, cropWidth, cropHeight), source, GraphicsUnit.Pixel);
                        }
                        crop.Save(thumbnailPath, ImageFormat.Png);
                    }
                    width = cropWidth;
                    height = cropHeight;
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
