using PelneZa;

namespace LocalManagement.Apis.Collect
{
    /// <summary>
    /// 收藏夹的接口
    /// </summary>
    public class UrlCollect
    {
        #region 资源接口
        /// <summary>
        /// 获取可见资源数据
        /// </summary>
        public static string ResList { get => $"{ApiAddress.Main}/userresources/aboutresource"; }
        /// <summary>
        /// 添加资源接口
        /// </summary>
        public static string AddRes { get => $"{ApiAddress.Main}/userresources/add"; }
        /// <summary>
        /// 移动资源
        /// </summary>
        public static string MoveRes { get => $"{ApiAddress.Main}/userresources/move"; }
        /// <summary>
        /// 批量添加资源
        /// </summary>
        public static string BatchAddRes { get => $"{ApiAddress.Main}/userresources/batch"; }
        /// <summary>
        /// 删除资源
        /// </summary>
        public static string DelRes { get => $"{ApiAddress.Main}/userresources/del"; }
        /// <summary>
        /// 收藏夹资源一键收藏到收藏夹
        /// </summary>
        public static string LikeMoveToCollect { get => $"{ApiAddress.Main}/userresources/batchlikemoveresources"; }
        #endregion

        #region 文件夹接口
        /// <summary>
        /// 获取文件夹数据
        /// </summary>
        public static string ClassList { get => $"{ApiAddress.Main}/userresources/folder"; }
        /// <summary>
        /// 添加文件夹
        /// </summary>
        public static string AddClass { get => $"{ApiAddress.Main}/userresources/addfolder"; }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        public static string DelClass { get => $"{ApiAddress.Main}/userresources/delfolder"; }
        /// <summary>
        /// 编辑文件夹名称
        /// </summary>
        public static string EditClassName { get => $"{ApiAddress.Main}/userresources/editname"; }
        /// <summary>
        /// 移动文件夹到指定文件夹
        /// </summary>
        public static string MoveClass { get => $"{ApiAddress.Main}/userresources/movefolder"; }
        #endregion
    }

    /// <summary>
    /// 收藏夹的接口
    /// </summary>
    public class UrlCollectEnterprise
    {
        #region 资源接口
        /// <summary>
        /// 获取可见资源数据
        /// </summary>
        public static string ResList { get => $"{ApiAddress.Main}/enterpriseResources/aboutresource"; }
        /// <summary>
        /// 添加资源接口
        /// </summary>
        public static string AddRes { get => $"{ApiAddress.Main}/enterpriseResources/add"; }
        /// <summary>
        /// 移动资源
        /// </summary>
        public static string MoveRes { get => $"{ApiAddress.Main}/enterpriseResources/move"; }
        /// <summary>
        /// 批量添加资源
        /// </summary>
        public static string BatchAddRes { get => $"{ApiAddress.Main}/enterpriseResources/batch"; }
        /// <summary>
        /// 删除资源
        /// </summary>
        public static string DelRes { get => $"{ApiAddress.Main}/enterpriseResources/del"; }
        /// <summary>
        /// 收藏夹资源一键收藏到收藏夹
        /// </summary>
        public static string LikeMoveToCollect { get => $"{ApiAddress.Main}/enterpriseResources/batchlikemoveresources"; }
        #endregion

        #region 文件夹接口
        /// <summary>
        /// 获取文件夹数据
        /// </summary>
        public static string ClassList { get => $"{ApiAddress.Main}/enterpriseResources/folder"; }
        /// <summary>
        /// 添加文件夹
        /// </summary>
        public static string AddClass { get => $"{ApiAddress.Main}/enterpriseResources/addfolder"; }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        public static string DelClass { get => $"{ApiAddress.Main}/enterpriseResources/delfolder"; }
        /// <summary>
        /// 编辑文件夹名称
        /// </summary>
        public static string EditClassName { get => $"{ApiAddress.Main}/enterpriseResources/editname"; }
        /// <summary>
        /// 移动文件夹到指定文件夹
        /// </summary>
        public static string MoveClass { get => $"{ApiAddress.Main}/enterpriseResources/movefolder"; }
        #endregion


    }
}
