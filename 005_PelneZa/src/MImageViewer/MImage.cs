// MImageViewer: the company's image-viewer library, missing from the tree. Only the member
// ShowMaxImageView calls: where a shown page is cached on disk.
using System.IO;
using System.Linq;

namespace MImageViewer.ImageList.Controls.MImageBox
{
    public static class MImage
    {
        /// <summary>
        /// Folder the viewer caches pages in: one folder per comic, one file per page.
        /// </summary>
        public static string TempDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "MImage");

        /// <summary>
        /// The cached file of the page (any extension), or null when it is not cached.
        /// </summary>
        public static string GetTempPath(string comicName, string pageName)
        {
            var dir = Path.Combine(TempDirectory, comicName ?? "");
            if (!Directory.Exists(dir) || string.IsNullOrEmpty(pageName))
            {
                return null;
            }
            return Directory.GetFiles(dir, pageName + ".*").FirstOrDefault();
        }
    }
}
