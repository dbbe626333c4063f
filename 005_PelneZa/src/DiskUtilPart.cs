using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelneZa
{
    public abstract partial class DiskUtil
    {
        private static void Log(string message) => GlobalInfo.Log.Error(message);

        /// <summary>
        /// 同 <see cref="GetDiskList"/>
        /// </summary>
        public static List<DiskInfo> GetDiskInfos(bool isNeedType) => GetDiskList(isNeedType);

        /// <summary>
        /// 路径所在的磁盘，不在已知磁盘上时为 null
        /// </summary>
        public static DiskInfo GetAssignPathRoot(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var root = Path.GetPathRoot(Path.GetFullPath(path))?.TrimEnd('\\', '/');
            return GetDiskList(true).FirstOrDefault(d => string.Equals(d.DeviceId, root, StringComparison.OrdinalIgnoreCase));
        }
    }
}
