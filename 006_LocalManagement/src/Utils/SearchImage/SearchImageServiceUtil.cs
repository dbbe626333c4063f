using PelneZa;

namespace LocalManagement.Utils.SearchImage
{
    /// <summary>
    /// Stand-in for the image-search service (an outside program that indexes resource pictures;
    /// not part of this tree). Its index records are removed by SearchImageDbUtil; this stand-in
    /// removes nothing more.
    /// </summary>
    public class SearchImageServiceUtil
    {
        /// <summary>
        /// 从搜图服务中删除资源图片
        /// </summary>
        public void DeleteImage(DataType dataType, int llId, bool isLocal)
        {
        }
    }
}
