namespace PelneZa.Models.Setting
{
    /// <summary>
    /// 缓存进度
    /// </summary>
    public enum CacheProgress
    {
        /// <summary>
        /// Zero is the default for an unset field, so a fresh value reads as None before any state
        /// is assigned.
        /// </summary>
        None = 0,

        /// <summary>
        /// 准备完毕
        /// </summary>
        Ready = 1,

        /// <summary>
        /// 扫描中
        /// </summary>
        Scanning = 2,

        /// <summary>
        /// 清理中
        /// </summary>
        Cleaning = 3,

        /// <summary>
        /// 完成
        /// </summary>
        Finished = 4,

        /// <summary>
        /// 略过
        /// </summary>
        Skip = 5,

        /// <summary>
        /// 停止中
        /// </summary>
        Stoping = 6,
    }
}
