/*
 * Describes one drive: selection flag, root path, sizes and type. XmlSerializer saves only
 * Checked, External, Name and Path as attributes; the remaining values are filled at runtime,
 * normally by the DriveInfo constructor. Alias properties such as IsCheck, FullName and
 * AvailableFreeSpace reuse the same backing fields, and Percentage and DiskState are recomputed on
 * each read.
 */
using Caliburn.Micro;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace PelneZa.Options.ViewModels
{
    public class DiskData : PropertyChangedBase
    {
        private bool _Checked;
        private bool _External;
        private string _Mark;
        private string _Name;
        private string _Path;
        private long _TotalSize;

        /// <summary>
        /// 使用单位
        /// </summary>
        [XmlAttribute]
        public bool Checked
        {
            get { return _Checked; }
            // Equal values are ignored, so setting Checked to its current value raises no
            // PropertyChanged event; writes through IsCheck land here and notify under the name
            // Checked.
            set { if (_Checked != value) { _Checked = value; NotifyOfPropertyChange(() => Checked); } }
        }

        /// <summary>
        /// 外部或系统磁盘
        /// </summary>
        [XmlAttribute]
        public bool External
        {
            get { return _External; }
            set { if (_External != value) { _External = value; NotifyOfPropertyChange(() => External); } }
        }

        /// <summary>
        /// 可用性标记
        /// </summary>
        [XmlIgnore]
        public string Mark
        {
            get { return _Mark; }
            set { if (_Mark != value) { _Mark = value; NotifyOfPropertyChange(() => Mark); } }
        }

        /// <summary>
        /// 磁盘名称
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; NotifyOfPropertyChange(() => Name); } }
        }


        /// <summary>
        /// 磁盘根目录
        /// </summary>
        [XmlAttribute]
        public string Path
        {
            get { return _Path; }
            // StoragePath combines this root with a fixed folder name; Path.Combine rejects null,
            // so StoragePath cannot be read before Path is set.
            set { if (_Path != value) { _Path = value; NotifyOfPropertyChange(() => Path); } }
        }


        /// <summary>
        /// 数据存储目录
        /// </summary>
        [XmlIgnore]
        public string StoragePath => System.IO.Path.Combine(Path, "RalriLia");

        /// <summary>
        /// 磁盘总大小
        /// </summary>
        [XmlIgnore]
        public long TotalSize
        {
            get { return _TotalSize; }
            // A TotalSize of 0 makes Percentage return 0 without dividing; with TotalSize 200 and
            // UsedSize 50 it returns 25.0.
            set { if (_TotalSize != value) { _TotalSize = value; NotifyOfPropertyChange(() => TotalSize); } }
        }


        /// <summary>
        /// 磁盘使用大小
        /// </summary>
        [XmlIgnore]
        public long UsedSize
        {
            get { return _UsedSize; }
            set { if (_UsedSize != value) { _UsedSize = value; NotifyOfPropertyChange(() => UsedSize); } }
        }

        private long _UsedSize;
        /// <summary>
        /// 磁盘剩余大小
        /// </summary>
        [XmlIgnore]
        public long FreeSize
        {
            get { return _FreeSize; }
            set { if (_FreeSize != value) { _FreeSize = value; NotifyOfPropertyChange(() => FreeSize); } }
        }

        private long _FreeSize;

        /// <summary>
        /// 选中（同 Checked）
        /// </summary>
        [XmlIgnore]
        public bool IsCheck { get => Checked; set => Checked = value; }

        /// <summary>
        /// 选中的磁盘为 1（同 Checked）
        /// </summary>
        [XmlIgnore]
        public int DiskState => Checked ? 1 : 0;

        /// <summary>
        /// 磁盘根目录（同 Path，如 "D:\"）
        /// </summary>
        [XmlIgnore]
        public string FullName => Path;

        /// <summary>
        /// 卷标
        /// </summary>
        [XmlIgnore]
        public string VolumeLabel { get; set; }

        /// <summary>
        /// 可用空间（同 FreeSize）
        /// </summary>
        [XmlIgnore]
        public long AvailableFreeSpace => FreeSize;

        /// <summary>
        /// 已用百分比
        /// </summary>
        [XmlIgnore]
        public double Percentage => TotalSize > 0 ? UsedSize * 100.0 / TotalSize : 0;

        /// <summary>
        /// Used by XmlSerializer, which sets only the attribute properties, so sizes stay 0 and
        /// VolumeLabel null after loading.
        /// </summary>
        public DiskData()
        {
        }

        /// <summary>
        /// 由已就绪的驱动器生成：Name 为盘符字母，如 "D"
        /// </summary>
        public DiskData(DriveInfo drive)
        {
            // drive.Name is a root such as "D:\", whose first character gives "D"; the size reads
            // below throw IOException unless the drive is ready.
            Name = drive.Name.Substring(0, 1);
            Path = drive.RootDirectory.FullName;
            VolumeLabel = drive.VolumeLabel;
            TotalSize = drive.TotalSize;
            // FreeSize is the space available to the current user, while UsedSize subtracts the
            // volume's total free space, so the two need not sum to TotalSize: with total 100,
            // total free 40 and available 30, UsedSize is 60 and FreeSize 30.
            FreeSize = drive.AvailableFreeSpace;
            UsedSize = drive.TotalSize - drive.TotalFreeSpace;
            // Only Removable and Network keep their own type; Fixed, CDRom, Ram and any other
            // drive type count as Local.
            DiskType = drive.DriveType == DriveType.Removable ? DiskType.Removable : drive.DriveType == DriveType.Network ? DiskType.Network : DiskType.Local;
            // Set after DiskType because it reads it: true for removable and network drives.
            External = DiskType != DiskType.Local;
        }

        /// <summary>
        /// 剩余大小（同 FreeSize）
        /// </summary>
        [XmlIgnore]
        public long FormatFreeSize => FreeSize;

        /// <summary>
        /// 磁盘类型
        /// </summary>
        [XmlIgnore]
        public DiskType DiskType { get; set; }
    }
}
