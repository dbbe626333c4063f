namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 磁盘优先顺序
    /// </summary>
    public enum DiskPriorit
    {
        /// <summary>
        /// 大容量优先
        /// </summary>
        Larger = 0,
        /// <summary>
        /// 可移动磁盘优先
        /// </summary>
        Removable = 1,
        /// <summary>
        /// 小容量优先
        /// </summary>
        SmallSpace = 2,
    }
}
