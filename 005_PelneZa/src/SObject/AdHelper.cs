using System.Threading.Tasks;

namespace PelneZa.SObject
{
    /// <summary>
    /// 广告接口
    /// </summary>
    public static class AdHelper
    {
        /// <summary>
        /// 上报一次屏幕广告点击，返回该广告所属的活动
        /// </summary>
        public static Task<WebResult<Activity>> HitScreenAdvertising(string token, int adId)
        {
            return GlobalInfo.Web.PostAsync<WebResult<Activity>>("Ad/Screen/Hit/" + adId, new { token });
        }
    }
}
