using System.Threading.Tasks;

namespace PelneZa.Implements.Api.GeneralApi
{
    /// <summary>
    /// 广告通用接口
    /// </summary>
    public interface IGeneral
    {
        /// <summary>
        /// 文字广告
        /// </summary>
        /// <param name="location">推荐位</param>
        /// <returns></returns>
        Task<WebResult<Advertising>> TextAd(string location);
        /// <summary>
        /// 轮播广告
        /// </summary>
        /// <param name="location">推荐位</param>
        /// <returns></returns>
        Task<WebResult<MediaAdvertising>> MediaAd(string location);
        /// <summary>
        /// 素材轮播近似广告
        /// </summary>
        /// <returns></returns>
        Task<WebResult<Advertising>> TopTextAd();
        /// <summary>
        /// 运营活动ID
        /// </summary>
        /// <param name="id">运营活动 ID，0=取最新的</param>
        /// <returns></returns>
        Task<WebResult<Activity>> ActivityAd(int id);
    }
}
