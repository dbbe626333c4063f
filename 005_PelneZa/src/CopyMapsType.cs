namespace PelneZa
{
    /// <summary>
    /// 贴图复制方式
    /// </summary>
    public enum CopyMapsType
    {
        /// <summary>
        /// Zero is the default, so an unset value uploads every map.
        /// </summary>
        UploadAll = 0,

        UploadNotNas = 1,

        NotUpload = 2,

        /// <summary>
        /// 不复制贴图
        /// </summary>
        DontCopy = 3,

        /// <summary>
        /// 按原样打包成压缩文件
        /// </summary>
        CopyZip = 4,
    }
}
