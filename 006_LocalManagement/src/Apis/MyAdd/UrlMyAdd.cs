/*
 * Builds the server endpoint URLs used by the resource-management client for resources,
 * categories, tags, renderers, statistics, inspiration, the online library, VR compositing and
 * tutorials. Each URL is an expression-bodied static property that joins ApiAddress.Main with a
 * fixed relative path, so no URL is cached and every access reads the current base address.
 * Callers use these properties as request targets, and the code needs no call order or shared
 * state beyond that base. Most paths sit under /Stores; OnlineClassList and DelOnlineRes use
 * /Standards/OnlineLibrary, and BatchAddTutorial uses /Help.
 */
using PelneZa;

namespace LocalManagement.Apis.MyAdd
{
   /// <summary>
   /// The class is abstract and holds only static members, so callers read values as
   /// UrlMyAdd.ResList and never create an instance. Every relative path starts with a slash and is
   /// appended to ApiAddress.Main with no separator. For a base B, ResList yields
   /// B/Stores/ResInfo/ResList, and a base ending in a slash would give a doubled slash. Because
   /// each getter rebuilds its string on every read, a change to ApiAddress.Main shows up in the
   /// next URL read. OnlineClassList and ClassList both end in ClassList but point to different
   /// routes, /Standards/OnlineLibrary/ClassList and /Stores/Mate/ClassList.
   /// </summary>
   public abstract class UrlMyAdd
    {
        #region 资源库

        /// <summary>
        /// 查询资源列表
        /// </summary>
        public static string ResList => $@"{ApiAddress.Main}{"/Stores/ResInfo/ResList"}";

        /// <summary>
        /// 删除
        /// </summary>
        public static string DeleteLocalRes => $@"{ApiAddress.Main}{"/Stores/Res/DeleteLocalRes"}";

        /// <summary>
        /// 搜索资源列表
        /// </summary>
        public static string SearchResList => $@"{ApiAddress.Main}{"/Stores/ResInfo/SearchResList"}";

        /// <summary>
        /// 按类型获取数量列表
        /// </summary>
        public static string GetListByType => $@"{ApiAddress.Main}{"/Stores/ResInfo/GetListByType"}";

        /// <summary>
        /// 推送资源
        /// </summary>
        public static string PushRes => $@"{ApiAddress.Main}{"/Stores/Res/PushRes"}";

        /// <summary>
        /// 筛选部分资源推送
        /// </summary>
        public static string SelectivePushRes => $@"{ApiAddress.Main}{"/Stores/Res/SelectivePushRes"}";

        /// <summary>
        /// 拉取资源
        /// </summary>
        public static string PullRes => $@"{ApiAddress.Main}{"/Stores/Res/PullRes"}";

        /// <summary>
        /// 获取封面OSS地址
        /// </summary>
        public static string GetCoverOss => $@"{ApiAddress.Main}{"/Stores/File/GetCoverOss"}";

        /// <summary>
        /// 设置封面OSS地址
        /// </summary>
        public static string SetCoverOss => $@"{ApiAddress.Main}{"/Stores/File/SetCoverOss"}";

        /// <summary>
        /// 搜索图片
        /// </summary>
        public static string SearchImage => $@"{ApiAddress.Main}{"/Stores/Image/SearchImage"}";

        /// <summary>
        /// 获取上传信息
        /// </summary>
        public static string GetUploadInfo => $@"{ApiAddress.Main}{"/Stores/WebUpload/GetUploadInfo"}";

        /// <summary>
        /// 获取文件OSS地址
        /// </summary>
        public static string GetResFileOss => $@"{ApiAddress.Main}{"/Stores/ResInfo/GetResFileOss"}";

        /// <summary>
        /// 设置本地文件OSS上传地址
        /// </summary>
        public static string SetResFileOss => $@"{ApiAddress.Main}{"/Stores/ResInfo/SetResFileOss"}";

        /// <summary>
        /// 同步文件信息
        /// </summary>
        public static string SyncFileInfo => $@"{ApiAddress.Main}{"/Stores/ResInfo/SyncFileInfo"}";

        /// <summary>
        /// 获取本地资源、下载资源信息
        /// </summary>
        public static string GetLocalResDownInfo => $@"{ApiAddress.Main}{"/Stores/ResInfo/GetLocalResDownInfo"}";

        /// <summary>
        /// 获取本地资源、下载资源URL信息
        /// </summary>
        public static string GetLocalResDownUrl => $@"{ApiAddress.Main}{"/Stores/ResInfo/GetLocalResDownUrl"}";

        /// <summary>
        /// 批量更新资源文件状态
        /// </summary>
        public static string BatchSetResFileStatus => $@"{ApiAddress.Main}{"/Stores/ResInfo/BatchSetResFileStatus"}";


        /// <summary>
        /// 删除资源云图标
        /// </summary>
        public static string DeleteResCloudMark => $@"{ApiAddress.Main}{"/Stores/Res/DeleteResCloudMark"}";

        /// <summary>
        /// 确认资源上传结果
        /// </summary>
        public static string ConfirmUpload => $@"{ApiAddress.Main}{"/Stores/Upload/ConfirmUpload"}";

        #endregion

        #region 大分类

        /// <summary>
        /// 查询分类列表
        /// </summary>
        public static string ClassList => $@"{ApiAddress.Main}{"/Stores/Mate/ClassList"}";

        /// <summary>
        /// 添加大分类
        /// </summary>
        public static string AddClass => $@"{ApiAddress.Main}{"/Stores/Mate/AddClass"}";

        /// <summary>
        /// 删除大分类
        /// </summary>
        public static string DelClass => $@"{ApiAddress.Main}{"/Stores/Mate/DelClass"}";

        /// <summary>
        /// 编辑分类名称
        /// </summary>
        public static string EditClassName => $@"{ApiAddress.Main}{"/Stores/Mate/EditClassName"}";

        /// <summary>
        /// 移动分类位置
        /// </summary>
        public static string MoveClass => $@"{ApiAddress.Main}{"/Stores/Mate/MoveClass"}";

        /// <summary>
        /// 大分类排序上移或下移
        /// </summary>
        public static string UpOrDownClass => $@"{ApiAddress.Main}{"/Stores/Mate/UpOrDownClass"}";

        #endregion

        #region 小标签

        /// <summary>
        /// 查询标签列表
        /// </summary>
        public static string TagList => $@"{ApiAddress.Main}{"/Stores/Mate/TagList"}";

        /// <summary>
        /// 添加标签
        /// </summary>
        public static string AddTag => $@"{ApiAddress.Main}{"/Stores/Mate/AddTag"}";

        /// <summary>
        /// 删除标签
        /// </summary>
        public static string DelTag => $@"{ApiAddress.Main}{"/Stores/Mate/DelTag"}";

        /// <summary>
        /// 编辑标签
        /// </summary>
        public static string EditTag => $@"{ApiAddress.Main}{"/Stores/Mate/EditTag"}";
        #endregion

        #region 渲染器

        /// <summary>
        /// 查询渲染器列表
        /// </summary>
        public static string RendererList => $@"{ApiAddress.Main}{"/Stores/Mate/RendererList"}";

        /// <summary>
        /// 添加渲染器
        /// </summary>
        public static string AddRenderer => $@"{ApiAddress.Main}{"/Stores/Mate/AddRenderer"}";

        /// <summary>
        /// 删除渲染器
        /// </summary>
        public static string DelRenderer => $@"{ApiAddress.Main}{"/Stores/Mate/DelRenderer"}";

        /// <summary>
        /// 编辑渲染器
        /// </summary>
        public static string EditRenderer => $@"{ApiAddress.Main}{"/Stores/Mate/EditRenderer"}";
        #endregion

        #region 统计

        /// <summary>
        /// 下载资源排行
        /// </summary>
        public static string DownResTop => $@"{ApiAddress.Main}{"/Stores/Count/DownResTop"}";

        /// <summary>
        /// 本地资源排行
        /// </summary>
        public static string LocalResTop => $@"{ApiAddress.Main}{"/Stores/Count/LocalResTop"}";

        /// <summary>
        /// 各列表资源数量
        /// </summary>
        public static string ResTotal => $@"{ApiAddress.Main}{"/Stores/Count/ResTotal"}";

        /// <summary>
        /// 设置/取消常用
        /// </summary>
        public static string OftenUse => $@"{ApiAddress.Main}{"/Stores/Count/OftenUse"}";

        /// <summary>
        /// 云存储空间信息
        /// </summary>
        public static string CloudSpace => $@"{ApiAddress.Main}{"/Stores/Upload/CloudSpace"}";

        /// <summary>
        /// 设置机器备注
        /// </summary>
        public static string SetComputerRemark => $@"{ApiAddress.Main}{"/Stores/Count/SetComputerRemark"}";

        /// <summary>
        /// 更新下载资源使用次数
        /// </summary>
        public static string UpdateDownResUseCount => $@"{ApiAddress.Main}{"/Stores/Count/UpdateDownResUseCount"}";

        /// <summary>
        /// 更新本地资源使用次数
        /// </summary>
        public static string UpdateLocalResUseCount => $@"{ApiAddress.Main}{"/Stores/Count/UpdateLocalResUseCount"}";

        /// <summary>
        /// 批量更新资源信息
        /// </summary>
        public static string BatchSetResInfo => $@"{ApiAddress.Main}{"/Stores/ResInfo/BatchSetResInfo"}";

        /// <summary>
        /// 编辑资源
        /// </summary>
        public static string EditRes => $@"{ApiAddress.Main}{"/Stores/ResInfo/EditRes"}";
        #endregion

        #region 灵感

        /// <summary>
        /// 获取灵感列表
        /// </summary>
        public static string PullListInspiration => $@"{ApiAddress.Main}{"/Stores/Inspiration/PullListInspiration"}";

        /// <summary>
        /// 同步灵感ID信息
        /// </summary>
        public static string SyncInspiration => $@"{ApiAddress.Main}{"/Stores/Inspiration/SyncInspiration"}";

        /// <summary>
        /// 推送灵感信息
        /// </summary>
        public static string UploadInspiration => $@"{ApiAddress.Main}{"/Stores/Inspiration/UploadInspiration"}";

        /// <summary>
        /// 灵感删除灵感信息
        /// </summary>
        public static string DeleteInspiration => $@"{ApiAddress.Main}{"/Stores/Inspiration/DeleteInspiration"}";

        /// <summary>
        /// 灵感删除灵感图片信息
        /// </summary>
        public static string DeleteInspirationImage => $@"{ApiAddress.Main}{"/Stores/Inspiration/DeleteInspirationImage"}";

        /// <summary>
        /// 获取资源灵感信息
        /// </summary>
        public static string GetResInspiration => $@"{ApiAddress.Main}{"/Stores/Inspiration/GetResInspiration"}";
        #endregion


        #region 在线库

        /// <summary>
        /// 获取在线库分类列表
        /// </summary>
        public static string OnlineClassList => $@"{ApiAddress.Main}{"/Standards/OnlineLibrary/ClassList"}";

        /// <summary>
        /// 删除线上资源
        /// </summary>
        public static string DelOnlineRes => $@"{ApiAddress.Main}{"/Standards/OnlineLibrary/DelOnlineRes"}";
        #endregion

        #region VR合成


        /// <summary>
        /// VR合成发起
        /// </summary>
        public static string VrUpload => $@"{ApiAddress.Main}{"/Stores/VrComposite/VrUpload"}";


        /// <summary>
        /// 校验合成状态
        /// </summary>
        public static string VrCheckCompositeStatus => $@"{ApiAddress.Main}{"/Stores/VrComposite/VrCheckCompositeStatus"}";

        /// <summary>
        /// 查看vr合成详情
        /// </summary>
        public static string VrDetail => $@"{ApiAddress.Main}{"/Stores/VrComposite/VrDetail"}";

        /// <summary>
        /// vr合成-删除
        /// </summary>
        public static string VrDelete => $@"{ApiAddress.Main}{"/Stores/VrComposite/VrDelete"}";
        #endregion

        /// <summary>
        /// 批量添加教程页
        /// </summary>
        public static string BatchAddTutorial => $@"{ApiAddress.Main}{"/Help/BatchAdd"}";

    }
}
