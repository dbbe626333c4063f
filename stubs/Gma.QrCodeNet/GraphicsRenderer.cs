// Stand-in for Gma.QrCodeNet's System.Drawing renderer (not served): draws a BitMatrix as an
// image, with the module size and quiet zone given.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    public enum QuietZoneModules
    {
        Zero = 0,
        Two = 2,
        Four = 4
    }

    public class FixedModuleSize
    {
        public FixedModuleSize(int moduleSize, QuietZoneModules quietZoneModules)
        {
            ModuleSize = moduleSize;
            QuietZoneModules = quietZoneModules;
        }

        public int ModuleSize { get; }

        public QuietZoneModules QuietZoneModules { get; }
    }

    public class GraphicsRenderer
    {
        readonly FixedModuleSize size;
        readonly Brush darkBrush;
        readonly Brush lightBrush;

        public GraphicsRenderer(FixedModuleSize size, Brush darkBrush, Brush lightBrush)
        {
            this.size = size;
            this.darkBrush = darkBrush;
            this.lightBrush = lightBrush;
        }

        public void WriteToStream(BitMatrix matrix, ImageFormat imageFormat, Stream stream)
        {
            int module = size.ModuleSize;
            int quiet = (int)size.QuietZoneModules;
            int pixels = (matrix.Width + 2 * quiet) * module;
            using (var bitmap = new Bitmap(pixels, pixels))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.FillRectangle(lightBrush, 0, 0, pixels, pixels);
                for (int y = 0; y < matrix.Width; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        if (matrix[x, y])
                            graphics.FillRectangle(darkBrush, (x + quiet) * module, (y + quiet) * module, module, module);
                bitmap.Save(stream, imageFormat);
            }
        }
    }
}
