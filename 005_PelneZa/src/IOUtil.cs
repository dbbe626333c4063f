using System.IO;
using System.Linq;

namespace PelneZa
{
    public static class IOUtil
    {
        /// <summary>
        /// 拼接路径
        /// </summary>
        public static string PathCombine(string path1, string path2, params string[] more)
        {
            return Path.Combine(new[] { path1, path2 }.Concat(more ?? new string[0]).ToArray());
        }
    }
}
