/*
 * Holds the details of one file or folder for display: path, name, icon image, type, version,
 * last-write time, size text and two flags. It is a plain property bag that does not derive from
 * NotifyBase, so it raises no change notifications. A bound view therefore shows the values
 * present when it first reads them, and assigning a property later does not refresh the UI by
 * itself.
 */
using System;
using System.Windows.Media.Imaging;

namespace LocalManagement.Models
{
    /// <summary>
    /// 文件明细信息
    /// </summary>
    public class FileDetailInfo
    {
        private string path;
        /// <summary>
        /// 文件路径
        /// </summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// A BitmapSource can be bound directly as the source of a WPF Image.
        /// </summary>
        private BitmapSource icon;
        /// <summary>
        /// 图标
        /// </summary>
        public BitmapSource Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        private string type;
        /// <summary>
        /// 类型
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        private string version;
        /// <summary>
        /// 版本
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// Kept as already formatted text rather than a DateTime, so callers format the time before
        /// assigning it.
        /// </summary>
        private string lastWriteTime;
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public string LastWriteTime
        {
            get { return lastWriteTime; }
            set { lastWriteTime = value; }
        }

        /// <summary>
        /// 大小（文本，如 1.50MB）
        /// </summary>
        public string Size { get; set; }

        private bool isFolder;
        /// <summary>
        /// 是否文件夹
        /// </summary>
        public bool IsFolder
        {
            get { return isFolder; }
            set { isFolder = value; }
        }
        private bool isMaxFile;
        /// <summary>
        /// 是否为最大文件
        /// </summary>
        public bool IsMaxFile
        {
            get { return isMaxFile; }
            set { isMaxFile = value; }
        }

    }
}
