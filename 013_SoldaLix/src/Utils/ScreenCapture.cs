using System.Drawing;

namespace SoldaLix.Utils
{
    /// <summary>
    /// Grabs a rectangle of the screen into a bitmap.
    /// </summary>
    public class ScreenCapture
    {
        public Bitmap CaptureScreen(int x, int y, int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(x, y, 0, 0, new Size(width, height));
            }
            return bitmap;
        }
    }
}
