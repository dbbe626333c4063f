/*
 * Holds the download-related endpoint addresses for the enterprise file service. Two are
 * properties rebuilt through desktopAddressUrl on each read. The other five are static fields set
 * once from ApiAddress.Main, so they keep the value ApiAddress.Main had when this type was first
 * used.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;


namespace PelneZa
{
    public abstract partial class UrlDownloadEnterprise
    {
        public static string BatchSetFileStatus => desktopAddressUrl("/apiV3/entfile/batchSetFileStatus");
        /// <summary>
        /// 下载文件
        /// </summary>
        public static string downloadhandle;
        /// <summary>
        /// 上报下载日志
        /// </summary>
        public static string downloadLogUrl;
        /// <summary>
        /// 获取下载信息下载对象
        /// </summary>
        public static string getDownInfo;
        /// <summary>
        /// 新下载服务器获取文件流
        /// </summary>
        public static string downloadMark;
        public static string UpdateOnlineResUseCount => desktopAddressUrl("/apiV3/OnlineRes/UpdateOnlineResUseCount");
        /// <summary>
        /// 修改资源浏览排序规则
        /// </summary>
        public static string downResTop;
        /// <summary>
        /// The runtime runs this before the first static member access, so each field is assigned
        /// before any read. Each value is ApiAddress.Main with a fixed path appended.
        /// </summary>
        static UrlDownloadEnterprise()
        {
            downloadhandle = $"{ApiAddress.Main}{"/apiV3/entfile/download"}";
            downloadLogUrl = $"{ApiAddress.Main}{"/apiV3/downloadlog/create"}";
            getDownInfo = $"{ApiAddress.Main}{"/apiV3/entfile/getDownInfo"}";
            downloadMark = $"{ApiAddress.Main}{"/apiV3/entfile/downloadMark"}";
            downResTop = $"{ApiAddress.Main}{"/apiV3/OnlineRes/UpdateSearchOrder"}";
        }
    }
}
