/*
 * Describes one storage device, built from a WMI Win32_LogicalDisk instance or left empty for
 * setters. The WMI constructor copies the drive letter, label and sizes, derives the used size
 * and, when asked, maps the drive type code to DiskType. The removable checks and the display name
 * derive from those values. MaxSpace and FreeSpace alias TotalSize and FreeSize, and the static
 * helpers forward to DiskUtil.
 */
using System;

namespace PelneZa
{
    /// <summary>
    /// 存储设备信息
    /// </summary>
    public class DiskInfo
    {
        /// <summary>
        /// Leaves strings null, sizes zero and Type at the enum's default, for callers that fill
        /// the properties themselves.
        /// </summary>
        public DiskInfo()
        {
        }

        /// <summary>
        /// 由 Win32_LogicalDisk 的实例生成；isNeedType 时按 DriveType 给出类型
        /// </summary>
        public DiskInfo(System.Management.ManagementObject disk, bool isNeedType)
        {
            // Missing WMI properties come back null and stay null here; Path drops the trailing
            // colon, so "C:" becomes "C".
            DeviceId = disk["DeviceID"]?.ToString();
            Path = DeviceId?.TrimEnd(':');
            Name = disk["VolumeName"]?.ToString();
            // A null Size or FreeSpace is read as 0.
            TotalSize = Convert.ToInt64(disk["Size"] ?? 0L);
            FreeSize = Convert.ToInt64(disk["FreeSpace"] ?? 0L);
            // Computed once here, so later changes to TotalSize or FreeSize do not update it; for
            // example, Size 500 and FreeSpace 200 give 300.
            UsedSize = TotalSize - FreeSize;
            if (isNeedType)
            {
                // A missing DriveType is treated as 3 and falls to the default branch; when
                // isNeedType is false, Type keeps its default value.
                switch (Convert.ToUInt32(disk["DriveType"] ?? 3u))
                {
                    case 2: Type = DiskType.Removable; break;
                    case 4: Type = DiskType.Network; break;
                    default: Type = DiskType.Local; break;
                }
            }
        }

        /// <summary>
        /// 盘符，如 "C:"
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// 总空间（同 TotalSize）
        /// </summary>
        public long MaxSpace { get => TotalSize; set => TotalSize = value; }

        /// <summary>
        /// 可用空间（同 FreeSize）
        /// </summary>
        public long FreeSpace { get => FreeSize; set => FreeSize = value; }

        /// <summary>
        /// 本机的 NTFS 本地磁盘
        /// </summary>
        public static System.Collections.Generic.List<DiskInfo> GetDiskInfo(bool isNeedType) => DiskUtil.GetDiskList(isNeedType);

        /// <summary>
        /// 程序所在的磁盘
        /// </summary>
        public static DiskInfo GetCurrentDisk() => DiskUtil.GetAssignPathRoot(AppDomain.CurrentDomain.BaseDirectory);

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
                // Also true for removable drives, so any drive with IsUDisk true is reported as a
                // mobile disk too.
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
                // Puts back the colon that Path lost: Path "D" and Name "Pro" give "[D:Pro]", and
                // a null Name gives "[D:]".
                return $"[{Path}:{Name}]";
            }
        }
    }
}
