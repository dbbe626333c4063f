using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 特征批量添加时查找源文件、压缩包与图片
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// paths 中该类型的源文件；isSearchDir 时也搜索文件夹内
        /// </summary>
        public static List<string> GetCommonData(DataType dataType, bool isSearchDir, params string[] paths)
        {
            return KuCommonLibrary.PathUtil.GetResPaths(dataType, isSearchDir ? paths : paths.Where(File.Exists).ToArray());
        }

        /// <summary>
        /// 目录下的压缩包；isSearchDir 时包括子目录
        /// </summary>
        public static List<string> GetOtherFileList(string dir, bool isSearchDir)
        {
            if (!Directory.Exists(dir))
                return new List<string>();
            var files = Directory.GetFiles(dir, "*", isSearchDir ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            return FileDropUtil.GetCompressFiles(false, files);
        }

        /// <summary>
        /// 目录下的图片；isSearchDir 时包括子目录
        /// </summary>
        public static List<string> GetPicList(string dir, bool isSearchDir)
        {
            if (!Directory.Exists(dir))
                return new List<string>();
            var pictureExtensions = ImageUtil.PictureExtensions.Select(t => "." + t.TrimStart('*', '.').ToLower()).ToList();
            return Directory.GetFiles(dir, "*", isSearchDir ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(t => pictureExtensions.Contains(Path.GetExtension(t).ToLower()))
                .ToList();
        }

        /// <summary>
        /// 含压缩包的目录及其压缩包；isTopDirectoryOnly 时只看目录本层
        /// </summary>
        public static List<Tuple<string, List<string>>> CheckFileExistAccordingDir(bool isTopDirectoryOnly, params string[] dirs)
        {
            var ret = new List<Tuple<string, List<string>>>();
            foreach (var dir in dirs.Where(Directory.Exists))
            {
                var zips = FileDropUtil.GetCompressFiles(false, Directory.GetFiles(dir, "*", isTopDirectoryOnly ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories));
                if (zips.Any())
                    ret.Add(Tuple.Create(dir, zips));
            }
            return ret;
        }

        /// <summary>
        /// 名称长度，非 ASCII 字符按 2 计
        /// </summary>
        public static int CalculateLength(this string text)
        {
            return (text ?? "").Sum(c => c > 127 ? 2 : 1);
        }
    }
}
