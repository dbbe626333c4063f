/*
 * Holds the addresses of the download, like, tag and style endpoints as static members of a class
 * that is never instantiated. Most are fields set once in the static constructor from
 * ApiManager.GetUri with ApiAddress.Main and a path. Three are properties rebuilt on every read
 * from UrlBase.downBaseUrl and a path that ends in a {0} placeholder. Callers fill that
 * placeholder with string.Format. The other endpoints are used as they stand or get their query
 * attached another way.
 */
using System;
using PelneZa;

namespace PelneZa
{
    /// <summary>
    /// 下载相关接口地址
    /// </summary>
    public abstract class UrlDownload
    {
        /// <summary>
        /// "/api/downloadlog/downloadhandle";
        /// </summary>
        public static string downloadhandle;
        /// <summary>
        /// @"/api/downloadlog/DownloadLog";
        /// </summary>
        public static string downloadLogUrl;
        /// <summary>
        /// 获取下载信息
        /// </summary>
        public static string getDownInfo;
        /// <summary>
        /// 资源置顶接口
        /// </summary>
        public static string downResTop;

        /// <summary>
        /// 下载标记接口
        /// </summary>
        public static string downloadMark;
        /// <summary>
        /// downResInfo后加/条目ID
        /// </summary>
        public static string downloadResInfo;
        /// <summary>
        /// 点赞删除接口
        /// </summary>
        public static string like_del;

        /// <summary>
        /// 点赞接口
        /// </summary>
        public static string like_add;

        /// <summary>
        /// 获取标签列表接口
        /// </summary>
        public static string tag_list;

        /// <summary>
        /// 获取标签详情接口
        /// </summary>
        public static string tag_detail;

        /// <summary>
        /// 添加标签关系接口
        /// </summary>
        public static string tag_detail_add;

        /// <summary>
        /// 删除标签关系接口
        /// </summary>
        public static string tag_detail_del;

        /// <summary>
        /// 移动标签关系接口
        /// </summary>
        public static string tag_detail_move;

        /// <summary>
        /// 标签重命名接口
        /// </summary>
        public static string renameTag;

        /// <summary>
        /// 标签添加接口
        /// </summary>
        public static string tagAdd;

        /// <summary>
        /// 标签删除接口
        /// </summary>
        public static string tagDel;
        /// <summary>
        /// suStyle模型库样式
        /// </summary>
        public static string suStyleUrl;
        /// <summary>
        /// modelStyle模型样式
        /// </summary>
        public static string modelStyleUrl;
        /// <summary>
        /// lightStyle亮色样式
        /// </summary>
        public static string lightStyleUrl;

        /// <summary>
        /// 批量设置文件状态接口
        /// </summary>
        public static string BatchSetFileStatus
        {
            get
            {
                // Callers pass the query without its "?", because the template already supplies
                // one.
                return UrlBase.downBaseUrl + "handle/site/BatchSetFileStatus?{0}";
            }
        }

        public static string UpdateOnlineResUseCount
        {
            get
            {
                // Unlike the other two templates, this one has no "?". The caller must include it,
                // as UpdateResUseCountAsync does with "?id=".
                return UrlBase.downBaseUrl + "handle/site/UpdateOnlineResUseCount{0}";
            }
        }


        public static string OnlineClassList
        {
            get
            {
                // This works the same way as BatchSetFileStatus: the parameter string follows the
                // "?".
                return UrlBase.downBaseUrl + "handle/site/onlineClassList?{0}";
            }
        }
        /// <summary>
        /// The static constructor runs once, before the first access to any static member, reading
        /// the template properties included. So every field is set before any is read.
        /// </summary>
        static UrlDownload()
        {




            // Every field takes what ApiManager.GetUri returns for the main address and its path.
            // If a path changes, only that one line changes.
            downloadhandle = ApiManager.GetUri(ApiAddress.Main, "/api/downloadlog/downloadhandle");

            downloadLogUrl = ApiManager.GetUri(ApiAddress.Main, "/api/downloadlog/DownloadLog");

            getDownInfo = ApiManager.GetUri(ApiAddress.Main, "/api/downloadlog/GetDownInfo");

            downResTop = ApiManager.GetUri(ApiAddress.Main,"/api/downloadlog/SetResTop");

            downloadMark = ApiManager.GetUri(ApiAddress.Main,"/api/log/MelnoRaKuDownload");

            downloadResInfo = ApiManager.GetUri(ApiAddress.Main, "/api/module/DownResInfo");
            
            like_del = ApiManager.GetUri(ApiAddress.Main, "/module/Index/cancelLike");

            like_add = ApiManager.GetUri(ApiAddress.Main, "/module/Index/addLike");

            // tag_list and tag_detail are given the same path, so both fields hold the same
            // address.
            tag_list = ApiManager.GetUri(ApiAddress.Main, "/module/Tag/index");

            tag_detail = ApiManager.GetUri(ApiAddress.Main, "/module/Tag/index");

            tag_detail_add = ApiManager.GetUri(ApiAddress.Main, "/module/Tag/tagadd");

            tag_detail_del = ApiManager.GetUri(ApiAddress.Main, "/module/Tag/tagdel");

            tag_detail_move = ApiManager.GetUri(ApiAddress.Main, "/module/Tag/tagmove");

            renameTag = ApiManager.GetUri(ApiAddress.Main, "/api/module/renameTag");

            tagAdd = ApiManager.GetUri(ApiAddress.Main, "/api/module/tagAdd");

            tagDel = ApiManager.GetUri(ApiAddress.Main, "/api/module/tagDel");

            suStyleUrl = ApiManager.GetUri(ApiAddress.Main, "/api/style/getModelCss");

            // The style paths are passed with their own casing, "/api/style" for one and
            // "/Api/Style" for the others.
            modelStyleUrl = ApiManager.GetUri(ApiAddress.Main, "/Api/Style/getModelCss2");

            lightStyleUrl = ApiManager.GetUri(ApiAddress.Main, "/Api/Style/getLightCss");


        }



    }
}
