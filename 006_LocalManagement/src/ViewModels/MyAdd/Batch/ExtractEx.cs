using System;
using System.Collections.Generic;
using System.Linq;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 特征批量添加时按目录提取源文件
    /// </summary>
    public static class ExtractEx
    {
        /// <summary>
        /// 含该类型源文件的目录及其源文件
        /// </summary>
        public static List<Tuple<string, List<string>>> GetFilesInfos(DataType dataType, params string[] dirs)
        {
            var ret = new List<Tuple<string, List<string>>>();
            foreach (var dir in dirs)
            {
                var files = KuCommonLibrary.PathUtil.GetResPaths(dataType, new[] { dir });
                if (files.Any())
                    ret.Add(Tuple.Create(dir, files));
            }
            return ret;
        }
    }
}
