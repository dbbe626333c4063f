using PelneZa;
using System.IO;
using System.Threading.Tasks;

namespace SyviLix.Implements
{
    public static class FileExtractor
    {
        /// <summary>
        /// 把 zip 解压到 directory（覆盖同名文件），失败时为 false
        /// </summary>
        public static Task<bool> UnZipAsync(FileInfo zip, DirectoryInfo directory)
        {
            return Task.Run(() => IOUtil.UnZipFile(zip.FullName, directory.FullName));
        }
    }
}
