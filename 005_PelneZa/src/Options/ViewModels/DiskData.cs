using Caliburn.Micro;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// Only Checked, External, Name and Path are written as XML attributes. Mark and the size
    /// values are [XmlIgnore], so they must be refilled after loading.
    /// </summary>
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
            // Every setter returns early on an equal value, so bindings are notified only on a
            // real change.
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
    }
}
