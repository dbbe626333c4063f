using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;
using LocalManagement.Utils;

namespace LocalManagement
{
    /// <summary>
    /// 资源类型的源文件
    /// </summary>
    public static class ConstUtil
    {
        /// <summary>
        /// 资源类型的源文件扩展名（带点，如 ".max"）
        /// </summary>
        public static List<string> GetDataSourceFile(DataType dataType)
        {
            return FileDropUtil.GetFileSuffixesInfo(dataType);
        }

        /// <summary>
        /// 目录下（含子目录）该资源类型的源文件
        /// </summary>
        public static List<string> GetDataSourceFile(DataType dataType, string dir)
        {
            var suffixes = GetDataSourceFile(dataType);
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(t => suffixes.Contains(Path.GetExtension(t).ToLowerInvariant())).ToList();
        }
    }
}
