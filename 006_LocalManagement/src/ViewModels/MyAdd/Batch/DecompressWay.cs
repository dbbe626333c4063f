namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 批量添加时压缩包的处理方式
    /// </summary>
    public enum DecompressWay
    {
        /// <summary>
        /// 不处理
        /// </summary>
        None = 0,

        /// <summary>
        /// 自动解压
        /// </summary>
        AutoDecompress = 1,

        /// <summary>
        /// 自动压缩
        /// </summary>
        AutoCompress = 2,
    }
}
