using System;
using System.IO;

namespace LocalManagement.Utils.DataBase
{
    public partial class PersonalMyAddDbUtil
    {
        /// <summary>
        /// Stamps the database file with the time of this write (backups go by the file's write
        /// date) and hands its path back.
        /// </summary>
        private static string TimeDbOperation(string dbPath)
        {
            if (File.Exists(dbPath))
            {
                File.SetLastWriteTime(dbPath, DateTime.Now);
            }
            return dbPath;
        }
    }
}
