namespace CloudRenderWindows.Enum
{
    /// <summary>
    /// 3x 上传存储类型，按名称与 UploadRenderInfo.StoreType 比较
    /// </summary>
    public enum StoreType
    {
        Cos,
        KS3
    }
}
