using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PelneZa;
using static LocalManagement.Constant.MyPubConst;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// Personal mode: the store keeps its database and resources in its own folder under the
    /// program's data path, one for related and one for non-related resources, and makes the
    /// database file and its tables on first use.
    /// </summary>
    public partial class EnterpriseMyAddSqLiteDb
    {
        private static readonly SemaphoreSlim PersonalDbLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The personal store's folder; null for the enterprise store beside device.json.
        /// </summary>
        private readonly string personalDir;

        /// <summary>
        /// 个人模式：isRelated 选关联（Related）或非关联（Local）的数据库文件夹
        /// </summary>
        public EnterpriseMyAddSqLiteDb(bool isRelated)
        {
            personalDir = UrlCombine(GlobalInfo.DataPath, "MyAdd", isRelated ? "Related" : "Local");
            dataBaseFileDir = UrlCombine(personalDir, DbFileDirName);
            resRelDir = UrlCombine(personalDir, ResRelDirName);
        }

        /// <summary>
        /// The personal database file, made with its tables the first time it is asked for.
        /// </summary>
        private async Task<string> GetPersonalDbFilePath()
        {
            var dbPath = UrlCombine(dataBaseFileDir, DbFileName);
            if (File.Exists(dbPath))
            {
                return dbPath;
            }

            await PersonalDbLock.WaitAsync();
            try
            {
                if (!File.Exists(dbPath))
                {
                    Directory.CreateDirectory(resRelDir);
                    SQLiteHelper.CreateDBWithPath(dbPath, null);
                    await EnsureTableExist(dbPath);
                }
            }
            finally
            {
                PersonalDbLock.Release();
            }
            return dbPath;
        }
    }
}
