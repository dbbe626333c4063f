using PelneZa.Models.Api;

namespace SyviLix.Implements
{
    /// <summary>
    /// 安装包存放处
    /// </summary>
    public static class InstallerPackageSaveService
    {
        /// <summary>
        /// 安装包在其下载地址上存在（应答 2xx）
        /// </summary>
        public static bool FileAlreadyExists(PackagePath package)
        {
            return XLTestUtil.DownloaderTest(package.Url) / 100 == 2;
        }
    }
}
