/*
 * Turns a bound URL string into a QR code picture for WPF. Convert passes the string to GetQrcode
 * with a 180-pixel size, no headshot, a white background and black modules. GetQrcode encodes the
 * string, renders a PNG into memory and scales it to a square with ResizeImage. It can then stamp
 * a framed headshot in the centre before returning a BitmapSource. ConvertBack returns null, so
 * binding works one way only.
 */
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Panorama
{
    public class UrlToQRCodeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null binding value yields no image, so the string cast below only ever sees
            // non-null values.
            if(value == null)
            {
                return null;
            }
            Image img = null;
            return GetQrcode((string)value, 180, img, 50, Brushes.White, Brushes.Black);
        }

        public BitmapSource GetQrcode(string code, int eSize, Image headshot, int iSize, Brush bColor, Brush fColor)
        {
            // Only links beginning with "http:" or "https:" are encoded; other text gets no image.
            if (!(code.StartsWith("http:") || code.StartsWith("https:")))
            {
                return null;
            }
            // Level H is the highest QR error correction, which keeps the code readable when part
            // of it, such as the centre under a headshot, is covered.
            QrCode qrCode = new QrEncoder(ErrorCorrectionLevel.H).Encode(code);
            // Each module is drawn 5 pixels wide with a two-module quiet zone; fColor paints the
            // dark modules and bColor the light ones.
            GraphicsRenderer renderer = new GraphicsRenderer(new FixedModuleSize(5, QuietZoneModules.Two),fColor,bColor);
            var memstream = new MemoryStream();
            try
            {
                eSize = eSize > 0 ? eSize : 200;
                //渲染图像
                renderer.WriteToStream(qrCode.Matrix, ImageFormat.Png, memstream);
                Bitmap img = new Bitmap(memstream);

                //修改尺寸
                img = ResizeImage(img, eSize, eSize);
                // ResizeImage copies the pixels into a new Bitmap, so the returned image no longer
                // depends on memstream once the finally block disposes it.
                var g = Graphics.FromImage(img);
                if (headshot != null)
                {
                    iSize = iSize > 0 ? iSize : 50;
                    headshot = ResizeImage(headshot, iSize, iSize);
                    // The canvas is 10 pixels larger so that a 5-pixel white frame surrounds the
                    // headshot; the whole canvas is then drawn into an iSize square.
                    Bitmap outimg = new Bitmap(iSize + 10, iSize + 10);
                    Graphics copy = Graphics.FromImage(outimg);
                    copy.Clear(Color.White);
                    copy.DrawImage(headshot, 5, 5, iSize, iSize);
                    // Centres the headshot: with eSize 180 and iSize 50, both x and y are (180 -
                    // 50) / 2 = 65.
                    var x = (eSize - iSize) / 2;
                    var y = (eSize - iSize) / 2;
                    g.DrawImage(outimg, x, y, iSize, iSize);
                }

                return img.ToWpfBitmap();
            }
            finally
            {
                if (memstream != null)
                {
                    memstream.Dispose();
                }
            }
        }

        /// <summary>
        /// Stretches the source to exactly width by height without keeping its aspect ratio, and
        /// fills white first so transparent areas come out white. Any exception returns null, and
        /// the Graphics is disposed either way.
        /// </summary>
        public Bitmap ResizeImage(System.Drawing.Image sourceImage, int width, int height)
        {
            Bitmap toReturn = null;
            Graphics graph = null;
            try
            {
                var bitmap = new Bitmap(width, height);
                graph = Graphics.FromImage(bitmap);
                graph.CompositingQuality = CompositingQuality.HighQuality;
                graph.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graph.SmoothingMode = SmoothingMode.HighQuality;
                graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graph.Clear(System.Drawing.Color.White);
                graph.DrawImage(sourceImage, new System.Drawing.Rectangle(0, 0, width, height), new System.Drawing.Rectangle(0, 0, sourceImage.Width, sourceImage.Height), System.Drawing.GraphicsUnit.Pixel);
                toReturn = bitmap;
            }
            catch
            {
                toReturn = null;
            }
            finally
            {
                if (graph != null)
                {
                    graph.Dispose();
                }
            }
            return toReturn;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
