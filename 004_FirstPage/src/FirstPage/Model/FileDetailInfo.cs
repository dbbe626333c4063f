/*
 * Describes one file or folder entry: its location, name, type, version, times and size as text,
 * two bitmap icons and download details. Every member is a plain get/set with no checks or
 * notification, so values are read back exactly as assigned.
 */
using System;

namespace FirstPage.Model
{
    /// <summary>
    /// 文件详情
    /// </summary>
    public class FileDetailInfo
    {
        private string _path;
        /// <summary>
        /// 路径
        /// </summary>
        public string Path { get => _path; set => _path = value; }
        private string _name;
        /// <summary>
        /// 文件名字
        /// </summary>
        public string Name { get => _name; set => _name = value; }
        /// <summary>
        /// Icon and FileTypeIcon are both BitmapSource values kept separately; the class does not
        /// derive one from the other.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource _icon;
        /// <summary>
        /// 文件的图标
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource Icon { get => _icon; set => _icon = value; }
        private string _type;
        /// <summary>
        /// 文件类型
        /// </summary>
        public string Type { get => _type; set => _type = value; }
        private string _Version;
        /// <summary>
        /// 文件版本
        /// </summary>
        public string Version { get => _Version; set => _Version = value; }
        /// <summary>
        /// Stored as a string, so any formatting of the time happens before it is assigned here.
        /// </summary>
        private string _LastWriteTime;
        /// <summary>
        /// 文件最后修改时间
        /// </summary>
        public string LastWriteTime { get => _LastWriteTime; set => _LastWriteTime = value; }
        private bool _IsFolder;
        /// <summary>
        /// 是否为文件夹
        /// </summary>
        public bool IsFolder { get => _IsFolder; set => _IsFolder = value; }
        /// <summary>
        /// Only a flag set from outside; nothing here compares sizes to decide it.
        /// </summary>
        private bool _IsMaxFile;
        /// <summary>
        /// 是否最大的文件
        /// </summary>
        public bool IsMaxFile { get => _IsMaxFile; set => _IsMaxFile = value; }
        /// <summary>
        /// Size is text, like the times, so this class implies no unit and no numeric ordering.
        /// </summary>
        public string Size { get; set; }
        public string ParentPath { get; set; }
        public string UpdateTime { get; set; }
        public System.Windows.Media.Imaging.BitmapSource FileTypeIcon { get; set; }
        /// <summary>
        /// DownURL, DownLink and DownPassword are independent strings; the class does not check
        /// that they belong together.
        /// </summary>
        public string DownURL { get; set; }
        public string DownLink { get; set; }
        public string DownPassword { get; set; }


    }
}
