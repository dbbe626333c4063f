using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    /// <summary>
    /// 老数据迁移时读取资源目录里记录的源文件
    /// </summary>
    public static class LocalUtilsService
    {
        /// <summary>
        /// 目录中（含子目录）该类型源文件的文件名
        /// </summary>
        public static List<string> GetTagsFromDbFile(DataType type, string[] paths)
        {
            return KuCommonLibrary.PathUtil.GetResPaths(type, paths).Select(Path.GetFileName).ToList();
        }
    }
}
