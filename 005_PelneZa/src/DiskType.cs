namespace PelneZa
{
    /// <summary>
    /// NAS磁盘网络硬盘类型
    /// </summary>
    public enum DiskType
    {
        /// <summary>
        /// 普通硬盘
        /// </summary>
        CommonDisk = 0,
        /// <summary>
        /// 移动硬盘
        /// </summary>
        MobileDisk = 1,
        /// <summary>
        /// 优盘
        /// </summary>
        UDisk = 2,
        /// <summary>本地磁盘（同 CommonDisk）</summary>
        Local = CommonDisk,
        /// <summary>可移动磁盘（同 UDisk）</summary>
        Removable = UDisk,
        /// <summary>网络驱动器</summary>
        Network = 3
    }
}
