using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DependNetLib.FreeImageUtil;
using Xunit;

namespace DependNetLib.Tests
{
    public class FreeImageThumbnailReaderTests
    {
        [Fact]
        public void GetImageSizeReadsTheSizeThroughFreeImage()
        {
            var file = Path.GetTempFileName() + ".png";
            using (var bitmap = new Bitmap(7, 5))
                bitmap.Save(file, ImageFormat.Png);
            var size = new FreeImageThumbnailReader().GetImageSize(file);
            Assert.Equal(7, size.Width);
            Assert.Equal(5, size.Height);
        }

        [Fact]
        public void GetImageSizeIsZeroForAFileThatIsNoImage()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "not an image");
            var size = new FreeImageThumbnailReader().GetImageSize(file);
            Assert.Equal(0, size.Width);
            Assert.Equal(0, size.Height);
        }
    }
}
