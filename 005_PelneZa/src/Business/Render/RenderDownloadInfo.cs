namespace PelneZa.Business.Render
{
    /// <summary>
    /// Entries of this type are kept in the failed download lists for version 1.0 and 3.x.
    /// </summary>
    public class RenderDownloadInfo
    {
        /// <summary>
        /// 任务编号
        /// </summary>
        public long TaskId { get; set; }
        /// <summary>
        /// 本地下载目录
        /// </summary>
        public string DownloadPath { get; set; }
        /// <summary>
        /// 远程文件名称
        /// </summary>
        public string SceneName { get; set; }
        /// <summary>
        /// 底图网址
        /// </summary>
        public string SmallImgUrl { get; set; }
        /// <summary>
        /// OSS仓库名
        /// </summary>
        public string Bucket { get; set; }
        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; set; }
        /// <summary>
        /// 远程服务器存储目录
        /// </summary>
        public string ServerFilePath { get; set; }
        /// <summary>
        /// 渲染相机名
        /// </summary>
        public string CameraName { get; set; }
        /// <summary>
        /// 下载状态
        /// </summary>
        public int aliStatus { get; set; }
    

        #region 3x
        public string OssBucket { get; set; }
        public long DownTimes { get; set; }
        public int BucketPortNo { get; set; }
        public string localpath { get; set; }
        public long render_id { get; set; }
        public int StorageType { get; set; }
        public string region { get; set; }
        public string engineVersionBucketPrex { get; set; }
        #endregion
    }
}
