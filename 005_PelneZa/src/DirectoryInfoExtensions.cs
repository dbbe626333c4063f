/*
 * Extension methods that test whether a directory lies below another by walking up the
 * DirectoryInfo.Parent chain. Each step compares a parent's FullName with the target path as
 * exact, case-sensitive strings, so the target must be written in the same form as FullName.
 */
using System.IO;

namespace PelneZa
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// 判断自身是否为被引用文件夹的【子孙】文件夹
        /// </summary>
        public static bool IsSubdirectoryOf(this DirectoryInfo di, string dirPath)
        {
            // The recursion ends at the root, whose Parent is null. Because checking starts from
            // the parent, a directory is never reported as its own descendant.
            if (null == di.Parent)
            {
                return false;
            }

            if (di.Parent.FullName == dirPath)
            {
                return true;
            }

            return di.Parent.IsSubdirectoryOf(dirPath);
        }

        /// <summary>
        /// 判断自身是否为被引用文件夹的【子孙】文件夹
        /// </summary>
        public static bool IsSubdirectoryOf(this DirectoryInfo di, DirectoryInfo dirInfo)
        {
            if (null == di.Parent)
            {
                return false;
            }

            if (di.Parent.FullName == dirInfo.FullName)
            {
                return true;
            }

            return di.Parent.IsSubdirectoryOf(dirInfo);
        }

        /// <summary>
        /// 判断自身是否为被引用文件夹的【直接子】文件夹
        /// </summary>
        public static bool IsDirectSubdirectoryOf(this DirectoryInfo di, string dirPath)
        {
            if (di.Parent == null)
            {
                return false;
            }

            return (di.Parent.FullName == dirPath);
        }

        /// <summary>
        /// 判断自身是否为被引用文件夹的【直接子】文件夹
        /// </summary>
        public static bool IsDirectSubdirectoryOf(this DirectoryInfo di, DirectoryInfo dirInfo)
        {
            // Delegates to the string overload with the other directory's FullName, so both
            // overloads share the same exact comparison.
            return di.IsDirectSubdirectoryOf(dirInfo.FullName);
        }
    }
}
