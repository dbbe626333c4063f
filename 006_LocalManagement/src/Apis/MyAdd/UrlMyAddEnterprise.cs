/*
 * Builds the full address of each server action for local resources, categories, tags, renderers,
 * usage figures, online resources and VR items. Most getters join PelneZa.ApiAddress.Main to a
 * fixed path under /MyAdd, so one base setting steers all of them. The VR getters use
 * /Resource/VrQuery under the same base instead. The cover and file Oss getters return UrlMyAdd's
 * property of the same name, so those follow whatever that class builds rather than this one. No
 * state is kept here and no call order is needed.
 */
namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// Only static members hang here, and being abstract the class cannot be constructed. Each
    /// getter rebuilds its string on every read, so a change to PelneZa.ApiAddress.Main
    /// applies to the next read. Callers that keep a result keep the old base.
    /// </summary>
    public abstract class UrlMyAddEnterprise
    {
        #region 资源管理
        /// <summary>
        /// 本地资源列表
        /// </summary>
        public static string ResList { get { return PelneZa.ApiAddress.Main + "/MyAdd/ResList"; } }
        public static string DeleteLocalRes { get { return PelneZa.ApiAddress.Main + "/MyAdd/DeleteLocalRes"; } }
        /// <summary>
        /// CheckExclusiveRes and ExclusiveRes are separate addresses that differ only in their last
        /// segment, so a caller that needs both reads each getter on its own.
        /// </summary>
        public static string CheckExclusiveRes { get { return PelneZa.ApiAddress.Main + "/MyAdd/CheckExclusiveRes"; } }
        public static string ExclusiveRes { get { return PelneZa.ApiAddress.Main + "/MyAdd/ExclusiveRes"; } }
        public static string SearchResList { get { return PelneZa.ApiAddress.Main + "/MyAdd/SearchResList"; } }
        /// <summary>
        /// PushRes, SelectivePushRes and PullRes share the /MyAdd prefix and the same base.
        /// Renaming one path segment here changes only that getter's address.
        /// </summary>
        public static string PushRes { get { return PelneZa.ApiAddress.Main + "/MyAdd/PushRes"; } }
        public static string SelectivePushRes { get { return PelneZa.ApiAddress.Main + "/MyAdd/SelectivePushRes"; } }
        public static string PullRes { get { return PelneZa.ApiAddress.Main + "/MyAdd/PullRes"; } }
        /// <summary>
        /// 获取封面Oss
        /// </summary>
        public static string GetCoverOss { get { return UrlMyAdd.GetCoverOss; } }
        /// <summary>
        /// 设置封面Oss
        /// </summary>
        public static string SetCoverOss { get { return UrlMyAdd.SetCoverOss; } }
        /// <summary>
        /// 搜图
        /// </summary>
        public static string SearchImage { get { return PelneZa.ApiAddress.Main + "/MyAdd/SearchImage"; } }
        /// <summary>
        /// GetUploadInfo, SyncFileInfo and ConfirmUpload are built directly from the base. The file
        /// Oss pair beside them is not.
        /// </summary>
        public static string GetUploadInfo { get { return PelneZa.ApiAddress.Main + "/MyAdd/GetUploadInfo"; } }
        /// <summary>
        /// Unlike most of its neighbours, this returns UrlMyAdd.GetResFileOss as it stands. Editing
        /// the base or prefix in this class leaves this address unchanged.
        /// </summary>
        public static string GetResFileOss { get { return UrlMyAdd.GetResFileOss; } }
        public static string SetResFileOss { get { return UrlMyAdd.SetResFileOss; } }
        public static string SyncFileInfo { get { return PelneZa.ApiAddress.Main + "/MyAdd/SyncFileInfo"; } }
        /// <summary>
        /// The two download getters differ only by the Info and Url endings. Both read the base at
        /// call time, like the rest.
        /// </summary>
        public static string GetLocalResDownInfo { get { return PelneZa.ApiAddress.Main + "/MyAdd/GetLocalResDownInfo"; } }
        public static string GetLocalResDownUrl { get { return PelneZa.ApiAddress.Main + "/MyAdd/GetLocalResDownUrl"; } }
        public static string BatchSetResFileStatus { get { return PelneZa.ApiAddress.Main + "/MyAdd/BatchSetResFileStatus"; } }
        public static string DeleteResCloudMark { get { return PelneZa.ApiAddress.Main + "/MyAdd/DeleteResCloudMark"; } }
        public static string ConfirmUpload { get { return PelneZa.ApiAddress.Main + "/MyAdd/ConfirmUpload"; } }
        #endregion

        #region 类别
        /// <summary>
        /// 类别列表
        /// </summary>
        public static string ClassList { get { return PelneZa.ApiAddress.Main + "/MyAdd/ClassList"; } }
        /// <summary>
        /// 新增类别
        /// </summary>
        public static string AddClass { get { return PelneZa.ApiAddress.Main + "/MyAdd/AddClass"; } }
        /// <summary>
        /// 删除类别
        /// </summary>
        public static string DelClass { get { return PelneZa.ApiAddress.Main + "/MyAdd/DelClass"; } }
        public static string EditClassName { get { return PelneZa.ApiAddress.Main + "/MyAdd/EditClassName"; } }
        public static string MoveClass { get { return PelneZa.ApiAddress.Main + "/MyAdd/MoveClass"; } }
        public static string UpOrDownClass { get { return PelneZa.ApiAddress.Main + "/MyAdd/UpOrDownClass"; } }
        #endregion

        #region 标签
        /// <summary>
        /// 标签列表
        /// </summary>
        public static string TagList { get { return PelneZa.ApiAddress.Main + "/MyAdd/TagList"; } }
        /// <summary>
        /// 新增标签
        /// </summary>
        public static string AddTag { get { return PelneZa.ApiAddress.Main + "/MyAdd/AddTag"; } }
        /// <summary>
        /// 删除标签
        /// </summary>
        public static string DelTag { get { return PelneZa.ApiAddress.Main + "/MyAdd/DelTag"; } }
        /// <summary>
        /// Tag addresses follow the same pattern as the category region, with only the final
        /// segment naming the action.
        /// </summary>
        public static string EditTag { get { return PelneZa.ApiAddress.Main + "/MyAdd/EditTag"; } }
        #endregion

        #region 渲染器
        /// <summary>
        /// 渲染器列表
        /// </summary>
        public static string RendererList { get { return PelneZa.ApiAddress.Main + "/MyAdd/RendererList"; } }
        /// <summary>
        /// 新增渲染器
        /// </summary>
        public static string AddRenderer { get { return PelneZa.ApiAddress.Main + "/MyAdd/AddRenderer"; } }
        /// <summary>
        /// 删除渲染器
        /// </summary>
        public static string DelRenderer { get { return PelneZa.ApiAddress.Main + "/MyAdd/DelRenderer"; } }
        /// <summary>
        /// Renderer addresses end the run of list, add, delete and edit groups, all under /MyAdd.
        /// </summary>
        public static string EditRenderer { get { return PelneZa.ApiAddress.Main + "/MyAdd/EditRenderer"; } }
        #endregion

        /// <summary>
        /// The statistics and settings getters from here on sit outside any region but build
        /// addresses the same way as those above.
        /// </summary>
        public static string DownResTop { get { return PelneZa.ApiAddress.Main + "/MyAdd/DownResTop"; } }
        public static string LocalResTop { get { return PelneZa.ApiAddress.Main + "/MyAdd/LocalResTop"; } }
        public static string ResTotal { get { return PelneZa.ApiAddress.Main + "/MyAdd/ResTotal"; } }
        public static string OftenUse { get { return PelneZa.ApiAddress.Main + "/MyAdd/OftenUse"; } }
        public static string CloudSpace { get { return PelneZa.ApiAddress.Main + "/MyAdd/CloudSpace"; } }
        public static string SetComputerRemark { get { return PelneZa.ApiAddress.Main + "/MyAdd/SetComputerRemark"; } }
        /// <summary>
        /// 增加合成资源下载使用量
        /// </summary>
        public static string UpdateDownResUseCount { get { return PelneZa.ApiAddress.Main + "/MyAdd/UpdateDownResUseCount"; } }
        /// <summary>
        /// 增加合成资源上传使用量
        /// </summary>
        public static string UpdateLocalResUseCount { get { return PelneZa.ApiAddress.Main + "/MyAdd/UpdateLocalResUseCount"; } }
        /// <summary>
        /// 批量设置信息
        /// </summary>
        public static string BatchSetResInfo { get { return PelneZa.ApiAddress.Main + "/MyAdd/BatchSetResInfo"; } }
        #region 在线资源
        /// <summary>
        /// 在线资源栏目列表
        /// </summary>
        public static string OnlineClassList { get { return PelneZa.ApiAddress.Main + "/MyAdd/OnlineClassList"; } }
        /// <summary>
        /// Online-resource deletion still goes under /MyAdd, unlike the VR group that follows.
        /// </summary>
        public static string DelOnlineRes { get { return PelneZa.ApiAddress.Main + "/MyAdd/DelOnlineRes"; } }
        #endregion
        #region vr
        public static string VrUpload { get { return PelneZa.ApiAddress.Main + "/Resource/VrQuery/VrUpload"; } }
        /// <summary>
        /// The status check uses the same VR prefix as the upload above. Both read the base fresh
        /// on each call, so they always point at the same host.
        /// </summary>
        public static string VrCheckCompositeStatus { get { return PelneZa.ApiAddress.Main + "/Resource/VrQuery/VrCheckCompositeStatus"; } }
        public static string VrDetail { get { return PelneZa.ApiAddress.Main + "/Resource/VrQuery/VrDetail"; } }
        public static string VrDelete { get { return PelneZa.ApiAddress.Main + "/Resource/VrQuery/VrDelete"; } }
        #endregion
    }
}
