/*
 * Holds static endpoint URLs joined onto ApiAddress.Render3x or ApiAddress.Main; qqCustomer has no
 * initializer, so it starts null.
 */
namespace PelneZa.Implements.Api
{
    public class WebUrl
    {
        public static string Render3xServerTimeUrl = Url.Combine(ApiAddress.Render3x, "time2");

        /// <summary>
        /// Update posts both main-app and plugin version checks here, telling them apart by the
        /// type field.
        /// </summary>
        public static string RyScriptUpdate = Url.Combine(ApiAddress.Main, "update_program/");

        /// <summary>
        /// QQ 客服地址
        /// </summary>
        public static string qqCustomer;

        public static string usableCount = Url.Combine(ApiAddress.Main, "api/Sitetimes/usableCount");
    }
}
