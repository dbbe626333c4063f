using System;

namespace PelneZa
{
    /// <summary>
    /// 存储设备信息
    /// </summary>
    public class DiskInfo
    {
        private string name;
        /// <summary>
        /// 存储设备名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string path;
        /// <summary>
        /// 存储设备路径
        /// </summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }


        private DiskType type;

        /// <summary>
        /// 存储设备类型
        /// </summary>
        public DiskType Type
        {
            get { return type; }
            set { type = value; }
        }

        private long totalSize;
        /// <summary>
        /// 存储设备总大小
        /// </summary>
        public long TotalSize
        {
            get { return totalSize; }
            set { totalSize = value; }
        }

        private long usedSize;
        /// <summary>
        /// 存储设备已用大小
        /// </summary>
        public long UsedSize
        {
            get { return usedSize; }
            set { usedSize = value; }
        }

        private long freeSize;
        /// <summary>
        /// 存储设备剩余的空间大小
        /// </summary>
        public long FreeSize
        {
            // Stored independently; nothing here keeps TotalSize equal to UsedSize plus FreeSize.
            get { return freeSize; }
            set { freeSize = value; }
        }


        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            // Plain field with no change notification, so a bound view is not told when this
            // flips.
            get { return isChecked; }
            set { isChecked = value; }
        }

        /// <summary>
        /// 是否为U盘
        /// </summary>
        public bool IsUDisk
        {
            get
            {
                // Only Removable counts here; Network drives are left out, unlike IsMobileDisk.
                return Type == DiskType.Removable;
            }
        }

        /// <summary>
        /// 是否为移动硬盘
        /// </summary>
        public bool IsMobileDisk
        {
            get
            {
                // Removable drives count both as a USB stick and as a mobile disk, so both flags
                // are true for them.
                return Type == DiskType.Removable || Type == DiskType.Network;
            }
        }


        /// <summary>
        /// 磁盘名称 如[D:Pro]
        /// </summary>
        public string DiskName
        {
            get
            {
                // Path comes first and Name second, so Path "D" with Name "Pro" gives "[D:Pro]".
                return $"[{Path}:{Name}]";
            }
        }
    }
}
