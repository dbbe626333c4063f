using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Archives.Rar;
using SharpCompress.Common;

namespace LocalManagement
{
    /// <summary>
    /// 压缩包工具
    /// </summary>
    public static class ZipUtil
    {
        /// <summary>
        /// 解压 rar 到目录
        /// </summary>
        public static void UnzipRar(string rarFile, string targetDir)
        {
            using (var archive = RarArchive.Open(rarFile))
            {
                foreach (var entry in archive.Entries.Where(t => !t.IsDirectory))
                {
                    entry.WriteToDirectory(targetDir, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                }
            }
        }
    }
}
