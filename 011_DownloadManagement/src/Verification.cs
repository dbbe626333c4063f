/*
 * Holds two static checks. The first finds the drive that holds a target path and requires at
 * least 1 GiB of free space there. The second tries to open a file as an archive with
 * SharpCompress and reports whether it reads as complete.
 */
using System;
using System.IO;
using SharpCompress.Archives;

namespace DownloadManagement
{
    public abstract class Verification
    {
        /// <summary>
        /// 检查磁盘剩余空间是否足够
        /// </summary>
        /// <param name="path">下载器下载的文件</param>
        /// <param name="msg">消息</param>
        /// <returns>返回值</returns>
        public static bool CheckRemainingSpaceOfHardDisk(string path, ref string msg)
        {
            var drivelist = DriveInfo.GetDrives();
            for (var d = 0; d < drivelist.Length; d++)
            {
                var drive = drivelist[d];
                // The first drive whose name is a prefix of the path decides the result. If no
                // drive matches, false is returned and msg is left as it was.
                if (path.StartsWith(drive.Name))
                {
                    // 1024 * 1024 * 1024 is 1,073,741,824 bytes, so a drive with exactly that much
                    // free space passes.
                    if (drive.AvailableFreeSpace < 1024 * 1024 * 1024)
                    {
                        msg = "您电脑上的响应磁盘空间不足1GB,文件下载失败。 ";
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查文件是否可使用和是否损坏
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <returns>返回是否可用</returns>
        public static bool CheckCompressed(string path)
        {
            var compressed = false;
            try
            {
                using Stream file = File.OpenRead(path);
                // Any exception while opening or reading the file as an archive, such as a missing
                // file, lands in the catch and yields false.
                compressed = ArchiveFactory.Open(file, null).IsComplete;
            }
            catch (Exception)
            {
                compressed = false;
            }
            return compressed;
        }
    }
}
