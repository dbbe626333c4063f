using System.IO;
using System.Linq;

namespace LocalManagement.Constant
{
    /// <summary>
    /// Where the enterprise library keeps its database and resources: next to device.json at the top
    /// of the Windows disk.
    /// </summary>
    public static class MyPubConst
    {
        public const string DbFileDirName = "Database";

        public const string DbFileName = "enterprise_res.db";

        public const string ResRelDirName = "Resource";

        /// <summary>
        /// The folder holding device.json on the Windows disk, or empty when there is none.
        /// </summary>
        public static string MyDir
        {
            get
            {
                var disk = OsCheckHelper.GetWindowsDisk();
                if (string.IsNullOrEmpty(disk) || !Directory.Exists(disk))
                {
                    return "";
                }
                var file = Directory.GetFiles(disk, "device.json", SearchOption.TopDirectoryOnly).FirstOrDefault();
                return file == null ? "" : Path.GetDirectoryName(file);
            }
        }

        public static string UrlCombine(params string[] paths)
        {
            return Path.Combine(paths);
        }
    }
}
