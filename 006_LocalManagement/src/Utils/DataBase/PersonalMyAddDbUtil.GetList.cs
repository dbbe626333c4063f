/*
 * Resolves a local database path on a disk and verifies or merges it, falling back to a fresh
 * uniquely named database when that fails. It also reads inspiration links and per-user local
 * resources from a SQLite file. Each query opens its own SQLiteHelper on the given path and
 * disposes it in a finally block.
 */
using PelneZa;
using LocalManagement.Utils.Common.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 插入数据的数据库操作服务。
    /// </summary>
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        /// <summary>
        /// 进行数据库的判断检查以及初始化。
        /// </summary>
        /// <param name="diskName">需要进行检查的磁盘名，为空时使用当前磁盘。</param>
        /// <param name="isVerify">需要进行数据库检查还是需要进行数据库检测并且合并。</param>
        /// <returns>执行成功返回执行合并的数据库的本地路径。</returns>
        public async Task<string> JudgeInitedDataBase(string diskName, bool isVerify)
        {
            var backRes = (string)null;
            // A null or empty disk name falls back to the current disk's name.
            if (string.IsNullOrEmpty(diskName))
            {
                var diskInfo = DiskInfo.GetCurrentDisk();
                diskName = diskInfo.DiskName;
            }
            // The path is the disk name, a backslash and DataBaseName, normalised by GetFullPath;
            // for example "D:" becomes "D:\" followed by DataBaseName.
            var toMerge = Path.GetFullPath($@"{diskName}{@"\"}{DataBaseName}");
            try
            {
                backRes = await VerifyAndMergeDataBase(toMerge, isVerify);
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(@"数据库检查合并出现异常。", ex);
                // Any verify or merge exception is logged, then "_" plus a new GUID is appended to
                // the path, so EnsureTableExist works on a separate file and its result is
                // returned.
                backRes = await EnsureTableExist($@"{toMerge}{string.Format(@"_{0}", Guid.NewGuid())}");
            }
            return backRes;
        }

        /// <summary>
        /// 查询数据库中的灵感关联对象。
        /// </summary>
        public async Task<List<LocalInspirationOnlineRel>> GetListAsync(string dbPath)
        {
            var backRes = (List<LocalInspirationOnlineRel>)null;
            var sqlHelper = default(SQLiteHelper);
            try
            {
                sqlHelper = new SQLiteHelper(dbPath);
                backRes = await sqlHelper.GetListAsync<LocalInspirationOnlineRel>("Select * From #table#",null);
            }
            finally
            {
                // Disposal runs even when the query throws; the exception still reaches the
                // caller.
                if (sqlHelper != null) sqlHelper.Dispose();
            }
            return backRes;
        }

        /// <summary>
        /// 查询指定用户创建的本地资源。
        /// </summary>
        public async Task<List<LocalRes>> GetListAsync(string dbPath, int userId)
        {
            var backRes = (List <LocalRes>)null;
            var sqlHelper = default(SQLiteHelper);
            try
            {
                sqlHelper = new SQLiteHelper(dbPath);
                // The integer id is formatted into the filter, so 42 gives "CreateUserId=42".
                backRes = await sqlHelper.GetListAsync<LocalRes>(string.Format("Select * From #table# where CreateUserId={0}", userId), null);
            }
            finally
            {
                if (sqlHelper != null) sqlHelper.Dispose();
            }
            return backRes;
        }
    }
}
