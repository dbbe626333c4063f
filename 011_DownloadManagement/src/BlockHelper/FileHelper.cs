/*
 * Clears the read-only flag on an existing file by resetting its attributes, returning true only
 * when a change was made.
 */
using System.IO;

namespace DownloadManagement.BlockHelper
{
    public abstract class FileHelper
    {
        public static bool SetFileNormal(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            var fileInfo = new FileInfo(path);

            if (fileInfo.IsReadOnly)
            {
                // Normal replaces every attribute, so hidden or archive flags go too.
                File.SetAttributes(path, FileAttributes.Normal);
                return true;
            }

            // Missing and already writable files both end here.
            return false;
        }
    }
}
