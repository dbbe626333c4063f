/*
 * Deletes a single file and logs before the attempt and on failure. It returns true whether or not
 * the file existed, and false only when an exception is caught.
 */
using System;
using System.IO;

namespace SoldaLix.Utils
{
    /// <summary>
    /// 文件操作类
    /// </summary>
    public abstract class FileHelper
    {
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="file">文件的路径</param>
        public static bool DeleteFile(string file)
        {
            try
            {
                GlobalInfo.Log($"【ObreNia】【开始删除】" + file + " ......", null);
                if (File.Exists(file))
                {
                    // Clearing the attributes first lets read-only files be deleted, which
                    // File.Delete would otherwise refuse.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log($"【ObreNia】【删除操作失败】" + file + " ......", ex);
                return false;
            }
        }
    }

}
