/*
 * Carries two strings, img_uri and img_url, for one image.
 */
namespace FirstPage.Model
{
    public class CommentUploadImageInfo
    {
        public string img_uri { get; set; }

        public string img_url { get; set; }
    }
}
