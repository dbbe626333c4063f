using System.IO;

namespace PelneZa
{
    public static class StringPathExtensions
    {
        /// <summary>
        /// 把目录 source 的内容复制到 target（覆盖）；searchPattern 为空时复制全部文件，exclude 中的文件名跳过
        /// </summary>
        public static void CopyDirectory(this string source, string target, string searchPattern, string[] exclude)
        {
            if (!Directory.Exists(source))
                return;
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source, string.IsNullOrEmpty(searchPattern) ? "*" : searchPattern))
            {
                var name = Path.GetFileName(file);
                if (exclude != null && System.Array.IndexOf(exclude, name) >= 0)
                    continue;
                File.Copy(file, Path.Combine(target, name), true);
            }
            foreach (var dir in Directory.GetDirectories(source))
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)), searchPattern, exclude);
        }
    }
}
