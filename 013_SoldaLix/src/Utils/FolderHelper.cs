/*
 * Deletes or empties directory trees, and creates directories when they are missing. DeleteFolder
 * first removes every file and clears attributes so read-only files can go. It then either deletes
 * the root recursively, or keeps it and removes the subdirectories deepest first, returning
 * whether the tree ended up empty.
 */
using System;
using System.IO;
using System.Linq;

namespace SoldaLix.Utils
{
    /// <summary>
    /// 文件夹 操作方法
    /// </summary>
    public abstract class FolderHelper
    {
        /// <summary>
        /// 删除文件夹下所有子文件夹和文件
        /// </summary>
        /// <param name="dir">文件夹路径</param>
        /// <param name="isDeleteRoot">是否删除根目录文件夹</param>
        public static bool DeleteFolder(string dir, bool isDeleteRoot = true)
        {
            try
            {
                GlobalInfo.Log($"【ObreNia】【开始删除文件夹】{dir} ......", null);
                if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
                {
                    string[] files = Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories);
                    for (int i = 0; i < files.Length; i++)
                    {
                        string file = files[i];
                        // A file that fails to delete is logged and skipped, so the remaining
                        // files are still tried.
                        try
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                            GlobalInfo.Log($"【ObreNia】【删除文件失败】" + file + " ......", ex);
                        }
                    }

                    if (isDeleteRoot)
                    {
                        // If this recursive delete throws, the outer catch returns false.
                        Directory.Delete(dir, true);
                        return true;
                    }

                    // Sorting by path length, longest first, puts each child before its parent,
                    // for example a\b\c before a\b. This way the non-recursive Directory.Delete
                    // finds each directory already empty.
                    foreach (string d in Directory.GetDirectories(dir, "*", SearchOption.AllDirectories).OrderByDescending(t => t.Length).ToList())
                    {
                        try
                        {
                            Directory.Delete(d);
                        }
                        catch (Exception ex)
                        {
                            GlobalInfo.Log($"【ObreNia】【删除文件失败】{d} ......", ex);
                        }
                    }

                    // True only if nothing is left under the kept root.
                    return !Directory.GetFileSystemEntries(dir, "*", SearchOption.AllDirectories).Any();
                }

                // A missing directory counts as success.
                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log($"【ObreNia】【删除文件夹失败】" + dir + " ......", ex);
                return false;
            }
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <returns>路径</returns>
        public static string Create(string dir)
        {
            // Null or empty paths are returned unchanged.
            if (string.IsNullOrEmpty(dir))
                return dir;
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }
    }

}
