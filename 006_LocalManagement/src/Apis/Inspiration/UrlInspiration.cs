using PelneZa;
namespace LocalManagement.Apis.Inspiration
{
    /// <summary>
    /// 远程接口
    /// </summary>
    public class UrlInspiration
    {
        /// <summary>
        /// 单例 实例对象
        /// </summary>
        private static UrlInspiration _instance;

        /// <summary>
        /// API访问路径
        /// </summary>
        public static string ApiUrl => HttpRequestClient.UrlJoin(ApiAddress.ZhuoHu, "inspirationManagement");


        /// <summary>
        /// 资源列表
        /// </summary>
        public static string ResList => HttpRequestClient.UrlJoin(ApiUrl, "resList");

        /// <summary>
        /// 资源搜索列表
        /// </summary>
        public static string SearchResList => HttpRequestClient.UrlJoin(ApiUrl, "searchResList");

        /// <summary>
        /// 灵感类别列表
        /// </summary>
        public static string ClassList => HttpRequestClient.UrlJoin(ApiUrl, "classList");

        /// <summary>
        /// 新灵感
        /// </summary>
        public static string AddClass => HttpRequestClient.UrlJoin(ApiUrl, "addClass");

        /// <summary>
        /// 删除灵感
        /// </summary>
        public static string DelClass => HttpRequestClient.UrlJoin(ApiUrl, "delClass");

        /// <summary>
        /// 重命名灵感
        /// </summary>
        public static string EditClassName => HttpRequestClient.UrlJoin(ApiUrl, "editClassName");

        /// <summary>
        /// 移动灵感类别
        /// </summary>
        public static string MoveClass => HttpRequestClient.UrlJoin(ApiUrl, "moveClass");

        /// <summary>
        /// 获取灵感OSS
        /// </summary>
        public static string GetImgOss => HttpRequestClient.UrlJoin(ApiUrl, "getImgOss");

        /// <summary>
        /// 上传灵感
        /// </summary>
        public static string UploadInfo => HttpRequestClient.UrlJoin(ApiUrl, "uploadInfo");

        /// <summary>
        /// 上传灵感
        /// </summary>
        public static string AddRes => HttpRequestClient.UrlJoin(ApiUrl, "addRes");

        /// <summary>
        /// 修改灵感
        /// </summary>
        public static string EditRes => HttpRequestClient.UrlJoin(ApiUrl, "editRes");

        /// <summary>
        /// 资源详情
        /// </summary>
        public static string DetailRes => HttpRequestClient.UrlJoin(ApiUrl, "detailRes");

        /// <summary>
        /// 删除资源
        /// </summary>
        public static string DelRes => HttpRequestClient.UrlJoin(ApiUrl, "delRes");

        /// <summary>
        /// 批量设置灵感
        /// </summary>
        public static string BatchSetRes => HttpRequestClient.UrlJoin(ApiUrl, "batchSetRes");

        /// <summary>
        /// 下载资源
        /// </summary>
        public static string DownloadRes => HttpRequestClient.UrlJoin(ApiUrl, "downloadRes");

        /// <summary>
        /// 标签列表
        /// </summary>
        public static string TagList => HttpRequestClient.UrlJoin(ApiUrl, "tagList");

        /// <summary>
        /// 新增标签
        /// </summary>
        public static string AddTag => HttpRequestClient.UrlJoin(ApiUrl, "addTag");

        /// <summary>
        /// 删除标签
        /// </summary>
        public static string DelTag => HttpRequestClient.UrlJoin(ApiUrl, "delTag");

        /// <summary>
        /// 重命名标签
        /// </summary>
        public static string EditTag => HttpRequestClient.UrlJoin(ApiUrl, "editTag");

        /// <summary>
        /// 新建分组
        /// </summary>
        public static string AddGroup => HttpRequestClient.UrlJoin(ApiUrl, "addGroup");

        /// <summary>
        /// 是否绑定企业
        /// </summary>
        public static string CheckBind => HttpRequestClient.UrlJoin(ApiUrl, "checkBind");


        /// <summary>
        /// 构造函数
        /// </summary>
        public UrlInspiration()
        {

        }


    }
}
