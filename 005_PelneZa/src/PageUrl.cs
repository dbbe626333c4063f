/*
 * Builds the full web addresses for page, search, download and online requests by joining
 * ApiAddress.Main, a server path and ParameterConst.initUrl.
 */
namespace PelneZa
{
    public class PageUrl
    {
        ///<summary>首页的首次列表地址</summary>
        public static string HomePageListUrl;
        public static string OnlineUrl;

        ///<summary>搜索结果列表地址</summary>
        public static string search_res_list;
        public static string like_list;
        public static string searchKeyUrl;
        public static string keySearchDownload;
        public static string searchDownload;
        /// <summary>
        /// 静态构造，静态构造在首次调用的时候执行
        /// 有且仅执行一次。
        /// 用于静态对象的赋值，防止静态对象的值被覆盖
        /// </summary>
        static PageUrl()
        {
            // These values are read once, when PageUrl is first touched; a later change to
            // ApiAddress.Main does not reach these fields unless they are reassigned.
            HomePageListUrl = ApiAddress.Main + ServerConst.HomePageList + ParameterConst.initUrl;
            search_res_list = ApiAddress.Main + ServerConst.Search_Res_List + ParameterConst.initUrl;
            like_list = ApiAddress.Main + ServerConst.Like_List + ParameterConst.initUrl;
            searchKeyUrl = ApiAddress.Main + ServerConst.keyword_list + ParameterConst.initUrl;
            keySearchDownload = ApiAddress.Main + ServerConst.keySearchDownload + ParameterConst.initUrl;
            searchDownload = ApiAddress.Main + ServerConst.searchDownload + ParameterConst.initUrl;
            // Every field follows the same three-part pattern; only the server path differs.
            OnlineUrl = ApiAddress.Main + ServerConst.OnlineUrl + ParameterConst.initUrl;
        }
    }
}
