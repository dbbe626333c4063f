using System;
using System.IO;
using static LocalManagement.Constant.MyPubConst;

namespace LocalManagement.Utils.DataBase
{
    public partial class EnterpriseMyAddSqLiteDb
    {
        /// <summary>
        /// Whether this store's database file lies on the given disk (callers walk every fixed disk).
        /// </summary>
        public bool IsExistDbFile(string diskName)
        {
            if (string.IsNullOrEmpty(dataBaseFileDir) || string.IsNullOrEmpty(diskName))
                return false;
            // Disk names read "[D:Name]": the store lies on that disk when its folder's drive is D.
            var drive = diskName.TrimStart('[').Substring(0, 1);
            return dataBaseFileDir.StartsWith(drive, StringComparison.OrdinalIgnoreCase) && File.Exists(UrlCombine(dataBaseFileDir, DbFileName));
        }
    }
}
