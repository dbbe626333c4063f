namespace LocalManagement.Apis.Inspiration
{
    /// <summary>
    /// 设计灵感企业相关接口
    /// </summary>
    public class UrlInspirationEnterprise
    {
        /// <summary>
        /// 灵感列表
        /// </summary>
        public static string ResList => UrlInspiration.ResList;

        /// <summary>
        /// 获取灵感搜索列表
        /// </summary>
        public static string SearchResList => UrlInspiration.SearchResList;

        /// <summary>
        /// 获取分类树结构
        /// </summary>
        public static string ClassList => UrlInspiration.ClassList;

        /// <summary>
        /// 添加分类
        /// </summary>
        public static string AddClass => UrlInspiration.AddClass;
        /// <summary>
        /// 监测分类是否删除
        /// </summary>
        public static string DelClass => UrlInspiration.DelClass;
        /// <summary>
        /// 编辑分类
        /// </summary>
        public static string EditClassName => UrlInspiration.EditClassName;
        /// <summary>
        /// 分类排序
        /// </summary>
        public static string MoveClass => UrlInspiration.MoveClass;

        /// <summary>
        /// 获得图片的OSS信息
        /// </summary>
        public static string GetImgOss => UrlInspiration.GetImgOss;

        /// <summary>
        /// 灵感文件上传信息
        /// </summary>
        public static string UploadInfo => UrlInspiration.UploadInfo;
        /// <summary>
        /// 添加灵感
        /// </summary>
        public static string AddRes => UrlInspiration.AddRes;
        /// <summary>
        /// 编辑灵感
        /// </summary>
        public static string EditRes => UrlInspiration.EditRes;
        /// <summary>
        /// 灵感详情
        /// </summary>
        public static string DetailRes => UrlInspiration.DetailRes;
        /// <summary>
        /// 删除灵感
        /// </summary>
        public static string DelRes => UrlInspiration.DelRes;
        /// <summary>
        /// 批量设置灵感分类和标签
        /// </summary>
        public static string BatchSetRes => UrlInspiration.BatchSetRes;
        /// <summary>
        /// 灵感图片原件下载地址
        /// </summary>
        public static string DownloadRes => UrlInspiration.DownloadRes;


        /// <summary>
        /// 标签列表
        /// </summary>
        public static string TagList => UrlInspiration.TagList;
        /// <summary>
        /// 添加标签
        /// </summary>
        public static string AddTag => UrlInspiration.AddTag;
        /// <summary>
        /// 删除标签
        /// </summary>
        public static string DelTag => UrlInspiration.DelTag;
        /// <summary>
        /// 编辑标签
        /// </summary>
        public static string EditTag => UrlInspiration.EditTag;

        /// <summary>
        /// 创建个人库
        /// </summary>
        public static string AddGroup => UrlInspiration.AddGroup;

        /// <summary>
        /// 检测是否注册库维度绑定
        /// </summary>
        public static string CheckBind => UrlInspiration.CheckBind;
    }
}
