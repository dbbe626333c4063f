using System.IO;
using System.Linq;

namespace PelneZa
{
    public static class IOUtil
    {
        /// <summary>
        /// 把给出的文件和文件夹压缩到 zipFile（文件夹连同其名称放入）
        /// </summary>
        public static void ZipCompressDirectory(string zipFile, string[] paths)
        {
            if (File.Exists(zipFile))
                File.Delete(zipFile);
            using (var zip = System.IO.Compression.ZipFile.Open(zipFile, System.IO.Compression.ZipArchiveMode.Create))
            {
                foreach (var path in paths ?? new string[0])
                {
                    if (File.Exists(path))
                        System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, path, Path.GetFileName(path));
                    else if (Directory.Exists(path))
                    {
                        var baseDir = Path.GetDirectoryName(Path.GetFullPath(path).TrimEnd('\\', '/'));
                        foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                            System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, file, Path.GetFullPath(file).Substring(baseDir.Length + 1).Replace('\\', '/'));
                    }
                }
            }
        }

        /// <summary>
        /// 把 zipFile 解压到 targetDir（覆盖同名文件），失败时为 false
        /// </summary>
        public static bool UnZipFile(string zipFile, string targetDir)
        {
            try
            {
                using (var zip = System.IO.Compression.ZipFile.OpenRead(zipFile))
                {
                    foreach (var entry in zip.Entries)
                    {
                        var target = Path.GetFullPath(Path.Combine(targetDir, entry.FullName));
                        if (string.IsNullOrEmpty(entry.Name))
                        {
                            Directory.CreateDirectory(target);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, target, true);
                    }
                }
                return true;
            }
            catch (System.Exception e)
            {
                GlobalInfo.Log.Error("解压失败：" + zipFile, e);
                return false;
            }
        }

        /// <summary>
        /// 拼接路径
        /// </summary>
        public static string PathCombine(string path1, string path2, params string[] more)
        {
            return Path.Combine(new[] { path1, path2 }.Concat(more ?? new string[0]).ToArray());
        }
    }
}
