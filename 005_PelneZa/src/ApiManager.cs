namespace PelneZa
{
    /// <summary>
    /// 接口地址的拼接
    /// </summary>
    public static class ApiManager
    {
        /// <summary>
        /// 基地址 + 路径（之间只留一个 /）
        /// </summary>
        public static string GetUri(string baseUrl, string path) => Url.Combine(baseUrl, path);
    }

    /// <summary>
    /// 地址的拼接
    /// </summary>
    public static class Url
    {
        public static string Combine(string baseUrl, string path)
        {
            baseUrl = baseUrl ?? "";
            path = path ?? "";
            if (baseUrl.Length == 0)
                return path;
            return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
        }
    }

    /// <summary>
    /// 下载站的基地址
    /// </summary>
    public static class UrlBase
    {
        /// <summary>
        /// 以 / 结尾的主站地址
        /// </summary>
        public static string downBaseUrl => Url.Combine(ApiAddress.Main, "");
    }

    /// <summary>
    /// 在线资源页面的接口路径
    /// </summary>
    public static class ServerConst
    {
        public const string HomePageList = "api.php/common.get/home_page_list";
        public const string Search_Res_List = "api.php/common.get/search_res_list";
        public const string Like_List = "api.php/common.get/like_list";
        public const string keyword_list = "api.php/common.get/keyword_list";
        public const string keySearchDownload = "api.php/common.get/keySearchDownload";
        public const string searchDownload = "api.php/common.get/searchDownload";
        public const string OnlineUrl = "api.php/common.get/online";
    }

    /// <summary>
    /// 地址后的参数
    /// </summary>
    public static class ParameterConst
    {
        /// <summary>
        /// 参数的开头，调用方在其后接参数
        /// </summary>
        public const string initUrl = "?";
    }

    /// <summary>
    /// 收藏、标签与风格的接口（即 <see cref="UrlDownload"/> 的地址）
    /// </summary>
    public static class Apis
    {
        public static string COLLECT_ADD => UrlDownload.like_add;
        public static string COLLECT_DELETE => UrlDownload.like_del;
        public static string COLLECT_TAGS => UrlDownload.tag_list;
        public static string COLLECT_DETAILS => UrlDownload.tag_detail;
        public static string ADD_TAG_DETAIL => UrlDownload.tag_detail_add;
        public static string DEL_TAG_DETAIL => UrlDownload.tag_detail_del;
        public static string MOVE_TAG_DETAIL => UrlDownload.tag_detail_move;
        public static string EDIT_TAG_NAME => UrlDownload.renameTag;
        public static string ADD_TAG => UrlDownload.tagAdd;
        public static string DEL_TAG => UrlDownload.tagDel;
        public static string GET_STYLE_SU => UrlDownload.suStyleUrl;
        public static string GET_STYLE => UrlDownload.modelStyleUrl;
        public static string GET_LIGHT_Style => UrlDownload.lightStyleUrl;
    }
}
