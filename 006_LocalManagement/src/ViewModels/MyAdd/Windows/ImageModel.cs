/*
 * Holds the data for one image: whether it is online, plus paths for the full picture and its
 * thumbnail.
 */
namespace LocalManagement.ViewModels.MyAdd.Windows
{
    /// <summary>
    ///     图片模型
    /// </summary>
    public class ImageModel
    {
        /// <summary>
        /// The constructor stores all three values as given and checks none of them.
        /// </summary>
        public ImageModel(bool isOnline, string originalPicture, string thumbnail)
        {
            IsOnline = isOnline;
            OriginalPicture = originalPicture;
            Thumbnail = thumbnail;
        }

        /// <summary>
        ///     是否是在线图片
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        ///     原图
        /// </summary>
        public string OriginalPicture { get; set; }

        /// <summary>
        ///     缩略图
        /// </summary>
        public string Thumbnail { get; set; }
    }
}
