namespace LocalManagement.Enums
{
    /// <summary>
    /// NotSupportCloud is 0, so a default status reads as unsupported rather than as waiting for
    /// upload.
    /// </summary>
    public enum ResCloudStatus
    {
        NotSupportCloud = 0,
        /// <summary>
        /// 文件存在，但是未上传
        /// </summary>
        FileExistButNotUpload = 1,
        /// <summary>
        /// 文件存在，且已上传
        /// </summary>
        FileExistAndUploaded = 2,
        /// <summary>
        /// 文件不存在，但是已上传
        /// </summary>
        FileNotExistButUploaded = 3
    }
}
