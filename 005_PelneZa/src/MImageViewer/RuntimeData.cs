// MImageViewer: the company's image-viewer library, missing from the tree. Only the members
// ShowMaxImageView reads.
namespace MImageViewer.ImageList.Controls.MImageBox.Classes
{
    public class RuntimeData
    {
        public int Id { get; set; }

        public string ComicName { get; set; }

        public string PageName { get; set; }
    }
}
