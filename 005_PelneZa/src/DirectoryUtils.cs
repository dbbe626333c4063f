/*
 * Static helpers that create, rename, delete and compare directories on disk. The create, rename
 * and delete methods catch any exception, log it through GlobalInfo.Log and return false, so
 * callers learn of failure only through the bool. CreateDirectory with overwrite calls the
 * recursive DeleteDirectory to clear the old tree before recreating it. EqualPaths works
 * differently: it throws on empty or overlong input and compares fully resolved paths.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PelneZa
{
    /// <summary>
    /// DirectoryUtils provides a set of methods on dealing with files on disks.
    /// </summary>
    public abstract class DirectoryUtils
    {
        public static bool CreateDirectory(string fullPath, bool overwrite)
        {
            try
            {
                if (Directory.Exists(fullPath))
                {
                    // When the directory exists and overwrite is false, nothing is touched and
                    // true is returned, so existing contents are kept.
                    if (overwrite)
                    {
                        DeleteDirectory(fullPath, true);
                        // Recreates an empty folder at the same path after the recursive delete.
                        Directory.CreateDirectory(fullPath);
                    }
                }
                else
                {
                    Directory.CreateDirectory(fullPath);
                }

                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 把文件夹改名为同一父目录下的 newName；文件夹被占用等失败时记日志并返回 false
        /// </summary>
        public static bool Rename(string dirPath, string newName)
        {
            try
            {
                // TrimEnd strips a trailing separator so that GetDirectoryName yields the parent
                // rather than the folder itself. For example, 'D:\a\b\' becomes 'D:\a\b', its
                // parent is 'D:\a', and the target becomes 'D:\a\newName'. A null parent falls
                // back to an empty string, leaving newName alone as the destination.
                Directory.Move(dirPath, Path.Combine(Path.GetDirectoryName(dirPath.TrimEnd('\\', '/')) ?? "", newName));
                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
                return false;
            }
        }

        public static bool DeleteDirectory(string fullPath, bool recursive)
        {
            try
            {
                // A missing directory counts as already deleted and still returns true.
                if (Directory.Exists(fullPath))
                {
                    Directory.Delete(fullPath, recursive);
                }

                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
                return false;
            }
        }

        public static bool DeleteDirectory(string fullPath, Action<string> deleteAction)
        {
            try
            {
                if (Directory.Exists(fullPath))
                {
                    // Holds file paths in discovery order; popping them later hands them to
                    // deleteAction in reverse order.
                    Stack<string> enumed = new Stack<string>();

                    {
                        // Depth-first walk with an explicit stack instead of recursion. Entries
                        // that are neither an existing directory nor an existing file at the
                        // moment of checking are skipped.
                        var stack = new Stack<string>(128);
                        stack.Push(fullPath);

                        while (stack.Count > 0)
                        {
                            string path = stack.Pop();
                            var files = Directory.GetFileSystemEntries(path, "*");
                            if (files != null)
                            {
                                foreach (string i in files)
                                {
                                    if (Directory.Exists(i))
                                    {
                                        stack.Push(i);
                                    }
                                    else if (File.Exists(i))
                                    {
                                        enumed.Push(i);
                                    }
                                }
                            }
                        }
                    }

                    // An exception from deleteAction stops this loop, skips the final delete, and
                    // is logged with a false result.
                    while (enumed.Count > 0)
                    {
                        string d = enumed.Pop();
                        deleteAction(d);
                    }

                    // Whatever deleteAction left behind, including the now file-free folders, is
                    // removed recursively.
                    Directory.Delete(fullPath, true);
                }

                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
                return false;
            }
        }
        
        public static bool IsDirectory(string fullPath)
        {
            try
            {
                // A path that does not exist and an attribute read that throws both end in false;
                // true requires the Directory attribute bit.
                if (File.Exists(fullPath) || Directory.Exists(fullPath))
                {
                    return (File.GetAttributes(fullPath) & FileAttributes.Directory) != 0;
                }
            }
            catch
            {
            }

            // Unknown
            return false;
        }
        
        /// <summary>
        /// Check two paths are same or different.
        /// </summary>
        public static bool EqualPaths(string pathA, string pathB, bool extensive = false)
        {
            // An empty string also throws ArgumentNullException, not ArgumentException.
            if (String.IsNullOrEmpty(pathA))
            {
                throw new ArgumentNullException("pathA");
            }

            if (String.IsNullOrEmpty(pathB))
            {
                throw new ArgumentNullException("pathB");
            }

            //
            // We assume that Path.GetFullPath won't throw exception, believe or not, 
            // otherwise please feel free to wrap it with try/catch.
            // 

            pathA = Path.GetFullPath(pathA);
            pathB = Path.GetFullPath(pathB);

            // The 260-character limit applies after GetFullPath, so a short relative path can
            // still fail once it is expanded against the current directory.
            if (pathA.Length > 260)
            {
                // MAX_PATH
                // Ref: http://msdn.microsoft.com/en-us/library/windows/desktop/aa363820.aspx
                throw new PathTooLongException(pathA);
            }

            if (pathB.Length > 260)
            {
                throw new PathTooLongException(pathB);
            }

            // With extensive set, 'C:\Data' equals 'c:\data'; otherwise the comparison is ordinal
            // and case-sensitive. In either mode 'C:\a' and 'C:\a\' differ, because GetFullPath
            // keeps the trailing separator.
            if (extensive)
            {
                // On Windows, the file names are case-insensitive normally
                if (StringComparer.OrdinalIgnoreCase.Equals(pathA, pathB))
                {
                    return true;
                }
            }
            else if (String.Equals(pathA, pathB))
            {
                return true;
            }

            return false;
        }
    }
}
