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
        public static string Style => PowerPlanner.Combine(ApiAddress.Main, "/api/common/video/style", PowerPlanner.Saver);
        /// <summary>
        /// 分类
        /// </summary>
        public static string SuStyle => PowerPlanner.Combine(ApiAddress.Main, "/api/common/su/style", PowerPlanner.Saver);
        /// <summary>
        /// Used only for short video, whose reply shape differs from Style and SuStyle.
        /// </summary>
        public static string LightCaseStyle => PowerPlanner.Combine(ApiAddress.Main, "/api/common/lightCase/style", PowerPlanner.Saver);
    }
}
