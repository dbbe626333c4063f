using System.IO;

namespace LocalManagement
{
    public static class ResUtil
    {
        /// <summary>
        /// A path stored relative to a resource folder, made full: ("D:\res\a", "vr\x.zip") gives
        /// "D:\res\a\vr\x.zip". An absolute path is kept.
        /// </summary>
        public static string GetFullPath(string resPath, string relativePath)
        {
            if (Path.IsPathRooted(relativePath) && !relativePath.StartsWith("\\") && !relativePath.StartsWith("/"))
            {
                return relativePath;
            }
            return Path.Combine(resPath ?? "", relativePath.TrimStart('\\', '/'));
        }
    }
}
