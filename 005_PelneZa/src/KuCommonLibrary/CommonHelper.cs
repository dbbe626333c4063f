using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace KuCommonLibrary
{
    /// <summary>
    /// 文件与文件夹的常用操作
    /// </summary>
    public static class CommonHelper
    {
        public static string ConcatPath(string path1, string path2) => Path.Combine(path1 ?? "", path2 ?? "");

        public static bool IsExistFolder(string dirPath) => Directory.Exists(dirPath);

        public static bool IsExistFile(string filePath) => File.Exists(filePath);

        /// <summary>
        /// 目录中的文件，目录不存在时为 null
        /// </summary>
        public static string[] GetFiles(string dirPath, string searchStr, SearchOption option)
            => Directory.Exists(dirPath) ? Directory.GetFiles(dirPath, searchStr, option) : null;

        /// <summary>
        /// 目录中的子目录，目录不存在时为 null
        /// </summary>
        public static string[] GetFolders(string dirPath, string searchStr, SearchOption option)
            => Directory.Exists(dirPath) ? Directory.GetDirectories(dirPath, searchStr, option) : null;

        public static string CreateFolder(string path) => Directory.CreateDirectory(path).FullName;

        /// <summary>
        /// 文件不存在时建一个空文件，返回其完整路径
        /// </summary>
        public static string CreateFile(string path)
        {
            var fileInfo = new FileInfo(path);
            fileInfo.Directory?.Create();
            if (!fileInfo.Exists)
                fileInfo.Create().Dispose();
            return fileInfo.FullName;
        }

        public static bool CopyFile(string sourceFile, string destFile, bool overwrite)
        {
            if (File.Exists(destFile) && !overwrite)
                return false;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destFile)));
            File.Copy(sourceFile, destFile, overwrite);
            return true;
        }

        public static void CopyFolder(string sourceDir, string destDir, bool overwrite)
        {
            Directory.CreateDirectory(destDir);
            foreach (var file in Directory.GetFiles(sourceDir))
                CopyFile(file, Path.Combine(destDir, Path.GetFileName(file)), overwrite);
            foreach (var dir in Directory.GetDirectories(sourceDir))
                CopyFolder(dir, Path.Combine(destDir, Path.GetFileName(dir)), overwrite);
        }

        public static string GetName(string path) => Path.GetFileName(path?.TrimEnd('\\', '/'));

        /// <summary>
        /// 删除目录中的内容；isDeleteRoot 时连目录本身一起删除
        /// </summary>
        public static bool DeleteFolder(string dirPath, bool isDeleteRoot)
        {
            if (!Directory.Exists(dirPath))
                return false;
            if (isDeleteRoot)
            {
                Directory.Delete(dirPath, true);
                return true;
            }
            foreach (var file in Directory.GetFiles(dirPath))
                File.Delete(file);
            foreach (var dir in Directory.GetDirectories(dirPath))
                Directory.Delete(dir, true);
            return true;
        }

        public static bool DeleteFile(string filePath)
        {
            if (!File.Exists(filePath))
                return false;
            File.Delete(filePath);
            return true;
        }
    }

    /// <summary>
    /// 程序用到的目录与工具
    /// </summary>
    public static class AppDirectory
    {
        /// <summary>
        /// 缓存目录
        /// </summary>
        public static string CacheDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "RalriLia", "Cache");

        /// <summary>
        /// 压缩工具 Rar.exe（程序目录下）
        /// </summary>
        public static string Rar { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rar.exe");

        /// <summary>
        /// 本地数据目录（%LocalAppData%\RalriLia）
        /// </summary>
        public static string LocalValueDir { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalriLia");

        /// <summary>
        /// 设置目录（本地数据目录下的 Setting）
        /// </summary>
        public static string SettingDir { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalriLia", "Setting");
    }

    public static class PathUtil
    {
        /// <summary>
        /// 给出的文件与文件夹（含子目录）中，扩展名属于该数据类型的源文件（File 类型为所有文件）
        /// </summary>
        public static List<string> GetResPaths(PelneZa.DataType dataType, string[] paths)
        {
            var extensions = new HashSet<string>(PelneZa.EnumHelper.TypeExtensions(dataType), StringComparer.OrdinalIgnoreCase);
            var result = new List<string>();
            foreach (var path in paths ?? new string[0])
            {
                var files = Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : File.Exists(path) ? new[] { path } : new string[0];
                result.AddRange(files.Where(f => dataType == PelneZa.DataType.File || extensions.Contains(Path.GetExtension(f).TrimStart('.'))));
            }
            return result;
        }

        /// <summary>
        /// 关联资源的路径：NAS 根目录下的改为相对 NAS 根目录的路径，其余不变
        /// </summary>
        public static List<string> GetRelativePaths(List<string> paths)
        {
            var root = PelneZa.NasUtil.Address;
            if (string.IsNullOrEmpty(root) || paths == null)
                return paths;
            var prefix = root.EndsWith("\\") || root.EndsWith("/") ? root : root + "\\";
            return paths.Select(p => p != null && p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? p.Substring(prefix.Length) : p).ToList();
        }

        /// <summary>
        /// 删除 NAS 上的文件，只读属性先去掉
        /// </summary>
        public static bool DeleteFileNasPathForce(string filePath)
        {
            if (!File.Exists(filePath))
                return false;
            File.SetAttributes(filePath, FileAttributes.Normal);
            File.Delete(filePath);
            return true;
        }
    }

    public static class MyRegex
    {
        public static bool IsMatch(string input, string pattern, bool ignoreCase)
            => Regex.IsMatch(input ?? "", pattern, ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
    }
}
