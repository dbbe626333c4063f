using System.Collections.Generic;
using System.Linq;
using PelneZa;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 批量添加识别渲染器时用到的目录与缩略图查找
    /// </summary>
    public static class Get
    {
        /// <summary>
        /// 按源文件格式命名的子目录名（如 max）
        /// </summary>
        public static List<string> SubDirNames(DataType dataType)
        {
            return FileDropUtil.GetFileSuffixesInfo(dataType).Select(t => t.TrimStart('*', '.')).ToList();
        }

        /// <summary>
        /// 目录下的缩略图
        /// </summary>
        public static List<string> GetThumbPaths(DataType dataType, IEnumerable<string> dirs)
        {
            return dirs.SelectMany(t => Misc.GetPicList(t, false)).ToList();
        }
    }
}
