/*
 * Builds the style endpoint URLs by joining fixed paths onto ApiAddress.Main; being
 * expression-bodied, each property recomputes its URL on every read.
 */
using PelneZa;

namespace LocalManagement.Apis
{
    /// <summary>
    /// 个人信息
    /// </summary>
    public class PersonalUrl
    {
        /// <summary>
        /// 分类
        /// </summary>
        public static string Style => HttpRequestClient.UrlJoin(ApiAddress.Main, "/api/common/video/style");
        /// <summary>
        /// 分类
        /// </summary>
        public static string SuStyle => HttpRequestClient.UrlJoin(ApiAddress.Main, "/api/common/su/style");
        public static string LightCaseStyle => HttpRequestClient.UrlJoin(ApiAddress.Main, "/api/common/lightCase/style");
    }
}
