namespace PelneZa
{
    /// <summary>
    /// 连接 NAS 共享文件夹的提示码
    /// </summary>
    public enum TipCode
    {
        None = 0
    }
}
