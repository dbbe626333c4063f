using System.Configuration;
using System.IO;
using System.Linq;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 选项页的存储设置
    /// </summary>
    public static class ApplicationWorker
    {
        public static StorageWorker Storage { get; } = new StorageWorker();
    }

    public class StorageWorker
    {
        public ApplicationStorage Application { get; } = new ApplicationStorage();
    }

    /// <summary>
    /// 缓存目录、NAS缓存目录与3DL导入目录，保存在程序配置文件的 appSettings 中
    /// </summary>
    public class ApplicationStorage
    {
        private static readonly string cacheDefaultPath = KuCommonLibrary.AppDirectory.CacheDirectory;

        public ApplicationStorage()
        {
            ReaderIniFile();
        }

        /// <summary>
        /// 超级仓库的存储盘（第一个存储目录的根目录，如 "D:\"；没有时为空）
        /// </summary>
        public string StorageDrive => ConfigHelper.Instance.LargeStorePaths.FirstOrDefault(p => !string.IsNullOrEmpty(p)) is string path ? Path.GetPathRoot(path) : string.Empty;

        public string CacheDefaultPath => cacheDefaultPath;

        public string NASCacheDefaultPath => Path.Combine(cacheDefaultPath, "NAS");

        public string CachePath { get; set; }

        public string NASCachePath { get; set; }

        /// <summary>
        /// 3DL的导入目录
        /// </summary>
        public string ImportPath { get; set; }

        /// <summary>
        /// 已选过导入目录
        /// </summary>
        public bool ImportStrategySet => !string.IsNullOrEmpty(ImportPath);

        /// <summary>
        /// 导入的3DL材质库所在目录（存储盘的存储目录下，没有存储盘时在本地数据目录下）
        /// </summary>
        public string MaterialDirectory => Path.Combine(string.IsNullOrEmpty(StorageDrive) ? KuCommonLibrary.AppDirectory.LocalValueDir : StorageDrive + ConfigHelper.Instance.RalriLiaStorageFolder, "3DL");

        public void Save()
        {
            SettingsHelper.UpdateSetting("CachePath", CachePath ?? string.Empty);
            SettingsHelper.UpdateSetting("NASCachePath", NASCachePath ?? string.Empty);
            SettingsHelper.UpdateSetting("ImportPath", ImportPath ?? string.Empty);
        }

        /// <summary>
        /// 读取保存的设置；缓存目录随即生效
        /// </summary>
        public void ReaderIniFile()
        {
            CachePath = Read("CachePath") ?? CacheDefaultPath;
            NASCachePath = Read("NASCachePath") ?? NASCacheDefaultPath;
            ImportPath = Read("ImportPath");
            KuCommonLibrary.AppDirectory.CacheDirectory = CachePath;
        }

        private static string Read(string key)
        {
            var value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
