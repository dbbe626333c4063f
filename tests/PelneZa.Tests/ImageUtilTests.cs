using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace PelneZa.Tests
{
    public class ImageUtilTests
    {
        [Fact]
        public void AThumbnailFileIsMadeFromARealPictureThroughFreeImage()
        {
            var picture = Path.GetTempFileName() + ".png";
            var thumbnail = Path.Combine(Path.GetTempPath(), "thumb-" + System.Guid.NewGuid().ToString("N"), "t.cache");
            using (var bitmap = new Bitmap(40, 20))
                bitmap.Save(picture, ImageFormat.Png);

            // As CacheImage asks for its fixed-size thumbnail: the width given, the height by the picture's ratio.
            Assert.True(ImageUtil.MakeThumbnail(picture, thumbnail, 10, 254, "Width"));
            using (var made = new Bitmap(thumbnail))
            {
                Assert.Equal(10, made.Width);
                Assert.Equal(5, made.Height);
            }
        }

        [Fact]
        public void NoThumbnailIsMadeFromAFileThatIsNoPicture()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "not a picture");
            var thumbnail = file + ".jpg";

            Assert.False(ImageUtil.MakeThumbnail(file, thumbnail, 10, 10, "Width"));
            Assert.False(File.Exists(thumbnail));
        }
    }
}
