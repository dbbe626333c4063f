namespace PelneZa
{
    /// <summary>
    /// 刘云酷动画 路径配置信息
    /// </summary>

    public class NormenoPath
    {
        /// <summary>
        /// 刘云酷动画 目录名称
        /// </summary>
        public string NormenoDir => $"NORMENODonghua";

        /// <summary>
        /// 刘云酷动画 启动程序文件名称
        /// </summary>
        public string NormenoStartupExeName => "刘云酷动画LYKDonghua.exe";

        /// <summary>
        /// 刘云酷动画 程序文件名称
        /// </summary>
        public string NormenoExeName => "Normeno_Management_System.exe";

        /// <summary>
        /// 刘云酷动画的库数据目录 以及这个目录下的 Resource 资源目录
        /// </summary>
        public string NORMENOResFolder => $"Resource";

        /// <summary>
        /// 字库相对路径目录 以及 Resource 资源目录的名称
        /// </summary>
        public string ResRelativeDir => $"{NORMENOResFolder}";

        /// <summary>
        /// 刘云酷动画的拖拽到客户端的离线资源文件目录
        /// </summary>
        public string LocalResRelativeDir => $"DragToClientRes";

        /// <summary>
        /// library 字库目录下的 离线资源目录
        /// </summary>
        public string RelLocalResRelativeDir => $"{NORMENOResFolder}\\DragToClientRes";


        /// <summary>
        /// 刘云酷动画的拖拽到客户端表示的新建的文件项目
        /// </summary>
        public string NewProjectRelativeDir => $"NewProject";

        /// <summary>
        /// library 字库目录
        /// </summary>
        public string DirectoryRelativeDir => $"{NORMENOResFolder}";

        /// <summary>
        /// 刘云酷动画实时渲染文件的缓存目录
        /// </summary>
        public string CacheRelativeDir => $"astApplicationCache\\renderCache";

        /// <summary>
        /// 刘云酷动画渲染文件时候动画图片缓存目录
        /// </summary>
        public string RenderImgRelativeDir => $"astApplicationCache\\renderImgCache";

        /// <summary>
        /// 本地化文件的位置  DocumentRootDir/SEARCH_LOGAL_DIR
        /// </summary>
        public string NasLocalDir => $"NORMENODonghua\\NasLocal";

        /// <summary>
        /// 在线数据文件的位置 DocumentRootDir/NAS_ONLINE_RES_DIR
        /// </summary>
        public string NasOnlineResDir => $"NORMENODonghua\\NasOnlineRes_Resource";

        /// <summary>
        /// 老数据的路径
        /// </summary>
        public string OldDataPath => $"NORMENO.Management\\setting.json";

        /// <summary>
        /// 刘云酷动画的搜索加速缓存文件目录
        /// </summary>
        public string FileSearchCachePath => $"astApplicationCache\\FileSearchCache.db";

    }
}
