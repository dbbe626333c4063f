using System.Collections.Generic;
using System.Configuration;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 超级仓库的存储配置：选中磁盘上的存储目录（程序配置文件 appSettings "LargeStorePaths"，以 | 分隔）、
    /// 缓存目录，以及正在使用的存储目录
    /// </summary>
    public class ConfigHelper
    {
        public static ConfigHelper Instance { get; } = new ConfigHelper();

        /// <summary>
        /// 磁盘根目录下的存储目录名
        /// </summary>
        public string RalriLiaStorageFolder => "Pixiv";

        /// <summary>
        /// 本地缓存目录
        /// </summary>
        public string LocalCacheFolder => KuCommonLibrary.AppDirectory.CacheDirectory;

        /// <summary>
        /// 正在使用的存储目录
        /// </summary>
        public List<StoragePathModel> Watchers { get; } = new List<StoragePathModel>();

        /// <summary>
        /// 存储目录
        /// </summary>
        public string[] LargeStorePaths
        {
            get => largeStorePaths ?? (largeStorePaths = (ConfigurationManager.AppSettings["LargeStorePaths"] ?? string.Empty).Split('|'));
            set
            {
                largeStorePaths = value;
                SettingsHelper.UpdateSetting("LargeStorePaths", string.Join("|", value));
            }
        }

        private string[] largeStorePaths;

        /// <summary>
        /// 不再使用该存储目录
        /// </summary>
        public void RemoveWatcher(StoragePathModel model)
        {
            Watchers.RemoveAll(w => w.Path == model.Path);
        }
    }

    /// <summary>
    /// 存储目录
    /// </summary>
    public class StoragePathModel
    {
        public DiskType DiskType { get; set; }

        /// <summary>
        /// 磁盘卷标
        /// </summary>
        public string Folder { get; set; }

        public string Path { get; set; }
    }
}
