using System.Diagnostics;
using System.IO;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 收藏文件所在的文件夹
    /// </summary>
    public static class CollectContainer
    {
        /// <summary>
        /// 在资源管理器中打开下载目录下的 path
        /// </summary>
        public static void OpenCollectFile(string path)
        {
            var dir = Path.Combine(GlobalData.DefaultDownloadPath, path ?? "");
            if (Directory.Exists(dir))
            {
                Process.Start("explorer.exe", dir);
            }
        }
    }
}
