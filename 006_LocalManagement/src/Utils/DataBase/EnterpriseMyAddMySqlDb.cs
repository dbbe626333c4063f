/*
 * Implements IMyAddDb on a single MySQL database whose address, account, password, port and
 * database name are copied from NasUtil.MySql when the object is built. Each data method opens its
 * own MySqlHelper through CreateHelper and disposes it in a finally block, so no connection is
 * shared between calls and a failed query still releases its helper. Resource records live in
 * LocalRes and their pictures in LocalResImg, linked by ResId. InitTable and EnsureTableExist
 * create the two tables, and AddNewFields and VerifyAllFields bring the LocalRes columns in line
 * with the type. The file-database, inspiration and NAS members throw NotSupportedException.
 */
using PelneZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 数据库操作类
    /// </summary>
    public class EnterpriseMyAddMySqlDb : IMyAddDb
    {
        /// <summary>
        /// Copies the connection settings into a new AccountInfo, so every helper this instance
        /// creates uses these values. It also derives the default resource directory from
        /// LocalConfigManage.ResDir.
        /// </summary>
        public EnterpriseMyAddMySqlDb()
        {
            var mySqlAccount = NasUtil.MySql;
            MySqlInfo = new AccountInfo(mySqlAccount.Address, mySqlAccount.Account, mySqlAccount.Password, mySqlAccount.Port) { DataBaseName = mySqlAccount.DataBaseName };
            // A null or empty ResDir leaves ResRelDir empty, which makes AddLocalRes return the
            // bare Id. Otherwise a fixed subfolder is appended with forward slashes.
            ResRelDir = string.IsNullOrEmpty(LocalConfigManage.ResDir) ? "" : $"{LocalConfigManage.ResDir}/素材库/維尚素材库";
        }

        /// <summary>
        /// 素材库路径
        /// </summary>
        string resDir;
        /// <summary>
        /// Settable, so a caller can replace the constructor's default. AddLocalRes reads it only
        /// after an insert succeeds.
        /// </summary>
        public string ResRelDir { get => resDir; set { resDir = value; } }

        #region MySql 信息

        public AccountInfo MySqlInfo { get; }

        /// <summary>
        /// Returns a new helper on every call. The caller owns it and must dispose it, which each
        /// method here does in its finally block.
        /// </summary>
        MySqlHelper CreateHelper()
        {
            return new MySqlHelper(MySqlInfo.Address, MySqlInfo.DataBaseName, MySqlInfo.Account, MySqlInfo.Password, MySqlInfo.Port);
        }

        #endregion

        #region 管理数据库

        /// <summary>
        /// 初始化数据库
        /// </summary>
        public async Task InitTable()
        {
            // The outer catch prints any exception to the console and swallows it. InitTable's
            // task therefore completes normally even when table creation fails, and callers cannot
            // tell from the task that it failed.
            try
            {
                MySqlHelper mySqlHelper = null;
                try
                {
                    // Both CreateTable calls share one helper. LocalRes is created before
                    // LocalResImg, and if the first call throws, the second is skipped.
                    mySqlHelper = CreateHelper();
                    //处理素材库表
                    await mySqlHelper.CreateTable<LocalRes>();

                    //处理素材库图片表
                    await mySqlHelper.CreateTable<LocalResImg>();
                }
                finally
                {
                    // The null-conditional call covers CreateHelper throwing before the variable
                    // is assigned.
                    mySqlHelper?.Dispose();
                }
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex);
            }
        }
        #endregion

        #region 素材库表处理

        /// <summary>
        /// 根据用户id获取
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<List<LocalRes>> GetLocalResByUserId(string dbPath, int userId)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // The user id is sent as the @UserId parameter, and every column of each matching
                // LocalRes row is returned.
                return await mySqlHelper.GetListAsync<LocalRes>("SELECT * FROM LocalRes WHERE UserId=@UserId", new { UserId = userId });
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 根据指定用户获取该用户收到和发送的数量
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<int> GetCountByUserId(string dbPath, int userId)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // Counts rows in localres_table where the user is either UserId or FromUserId and
                // State is 1. The integer is formatted into the SQL text. For example, userId 7
                // counts rows with UserId 7 or FromUserId 7 whose State equals 1.
                return await mySqlHelper.ExecuteScalarAsync<int>($"SELECT COUNT( * ) FROM localres_table WHERE (UserId = {userId} OR FromUserId = {userId}) AND State = 1");
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }


        /// <summary>
        /// 获取素材库表某一列的值,不重复
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="userId"></param>
        /// <param name="resType"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public async Task<List<T>> GetFieldByUserId<T>(string dbPath, int userId, int resType, string field)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // Only the column name goes through QuoteIdentifier; userId and resType are
                // integers formatted into the text. DISTINCT returns each value once, so a column
                // holding "a", "a", "b" for that user and type yields two entries.
                return await mySqlHelper.GetListAsync<T>($"SELECT distinct {QuoteIdentifier(field)} FROM LocalRes WHERE UserId in ({userId}) AND resType = {resType}");
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// Wraps a column name in MySQL backticks and doubles any backtick inside, so the whole
        /// name is read as one identifier. For example, a`b becomes `a``b`. A null or empty name
        /// throws ArgumentException before any SQL is built.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Column name is required.", nameof(name));
            }
            return "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>
        /// 获取最新的附件信息
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public async Task<LocalRes> GetNewestLocalRes(LocalRes resInfo)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // Only resInfo.Id is used. The row is reread from the database, so the result
                // reflects stored values rather than the object that was passed in.
                return await mySqlHelper.GetByIdAsync<LocalRes>(resInfo.Id);
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 添加素材库
        /// </summary>
        /// <param name="resInfo"></param>
        /// <param name="dbFilePath"></param>
        /// <returns></returns>
        public async Task<string> AddLocalRes(LocalRes resInfo, string dbFilePath = null)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();

                // On success, resInfo is also changed: its ResRelativePath is set before the
                // method returns.
                if (await mySqlHelper.InsertAsync<LocalRes>(resInfo, true) > 0)
                {
                    // The path is built from resInfo.Id after the insert, with a slash between
                    // directory and Id. For example, ResRelDir "D:/res/素材库/維尚素材库" and Id
                    // 42 give "D:/res/素材库/維尚素材库/42". With an empty ResRelDir the result is just
                    // "42".
                    resInfo.ResRelativePath = string.IsNullOrEmpty(ResRelDir) ? resInfo.Id : $"{ResRelDir}/{resInfo.Id}";
                    return resInfo.ResRelativePath;
                }

                // An empty string means no row was inserted, and resInfo's path is left as it was.
                return "";
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 删除素材库
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public async Task<bool> DeleteLocalRes(LocalRes resInfo)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // The LocalRes row is deleted first, then its image rows by ResId, as two separate
                // statements on the same helper. The images are removed even when no LocalRes row
                // matched, and the return value reflects only the first delete.
                int count = await mySqlHelper.DeleteAsync<LocalRes>(resInfo);
                await mySqlHelper.ExecuteAsync("delete from LocalResImg where ResId=@ResId", new { ResId = resInfo.Id });
                return count > 0;
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 更新指定ID字段
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public async Task<string> UpdateLocalRes(LocalRes resInfo)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                int count = await mySqlHelper.UpdateAsync<LocalRes>(resInfo);
                // A zero count triggers a sync of the LocalRes columns through AddNewFields,
                // followed by one retry. The retry's count alone decides the result.
                if (count == 0)
                {
                    await AddNewFields(null);
                    count = await mySqlHelper.UpdateAsync<LocalRes>(resInfo);
                }
                if (count > 0)
                {
                    // This path uses LocalConfigManage.ResDir directly, not ResRelDir. For
                    // example, ResDir "D:/res" and Id 42 give "D:/res/42".
                    return $"{LocalConfigManage.ResDir}/{resInfo.Id}";
                }
                return "";
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }
        #endregion

        #region 素材库图片表处理

        /// <summary>
        /// 获取素材库图片表中的所有图片
        /// </summary>
        /// <param name="dbFilePath"></param>
        /// <returns></returns>
        public async Task<List<LocalResImg>> GetLocalResImageByDb(string dbFilePath)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // Returns every image row of every resource, with no filter.
                return await mySqlHelper.GetListAsync<LocalResImg>("SELECT * FROM LocalResImg");
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 获取最新的素材图片
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public async Task<List<LocalResImg>> GetNewestLocalResImage(LocalRes resInfo)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // Returns only the images whose ResId equals resInfo.Id.
                return await mySqlHelper.GetListAsync<LocalResImg>("SELECT * FROM LocalResImg WHERE ResId=@ResId", new { ResId = resInfo.Id });
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 添加素材库图片
        /// </summary>
        /// <param name="imageInfo"></param>
        /// <returns></returns>
        public async Task<bool> AddLocalResImage(LocalResImg imageInfo, string dbFilePath)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // True when the insert reports at least one affected row.
                return await mySqlHelper.InsertAsync<LocalResImg>(imageInfo, true) > 0;
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }
        /// <summary>
        /// 删除素材库图片
        /// </summary>
        /// <param name="resInfo"></param>
        /// <param name="imageId"></param>
        /// <returns></returns>
        public async Task<bool> DeleteLocalResImages(LocalRes resInfo, string imageId = null)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                string sql = "delete from LocalResImg where ResId=@ResId";
                // With a null or empty imageId, every image of the resource is deleted. Otherwise
                // only the row whose Id also matches is deleted.
                if (!string.IsNullOrEmpty(imageId))
                {
                    sql += " and Id = @ImageId";
                }
                // ImageId is always bound, even when the SQL does not reference it. True means at
                // least one row was removed.
                return await mySqlHelper.ExecuteAsync(sql, new { ResId = resInfo.Id, ImageId = imageId }) > 0;
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 更新素材图片
        /// </summary>
        /// <param name="imageInfo"></param>
        /// <returns></returns>
        public async Task<bool> UpdateLocalResImage(LocalResImg imageInfo)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // Unlike UpdateLocalRes, a zero count is not retried after a column sync; it
                // simply returns false.
                return await mySqlHelper.UpdateAsync<LocalResImg>(imageInfo) > 0;
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }


        #endregion

        #region 保证数据库表

        /// <summary>
        /// Merging file-based resource databases is not supported by this MySQL implementation, so
        /// every call throws.
        /// </summary>
        public Task<string> VerifyAndMergeDataBase(string resDbDir, bool isVerify)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 为指定素材库添加对应的数据表
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public async Task<string> EnsureTableExist(string dbPath)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                mySqlHelper = CreateHelper();
                // The CREATE statements come from each entity type, and their scalar results are
                // discarded. dbPath is handed back unchanged.
                await mySqlHelper.ExecuteScalarAsync<object>(LocalRes.GetCreateMysqlSql());
                await mySqlHelper.ExecuteScalarAsync<object>(LocalResImg.GetCreateMysqlSql());
                return dbPath;
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }

        /// <summary>
        /// 初始化数据库表(新增字段)
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public async Task AddNewFields(string dbPath)
        {
            // A static helper call that uses the stored connection settings, with no instance
            // helper. UpdateLocalRes calls it with a null dbPath. The final argument, false here,
            // is the only difference from VerifyAllFields.
            await MySqlHelper.AddNewFields(typeof(LocalRes), MySqlInfo.Address, MySqlInfo.DataBaseName, MySqlInfo.Account, MySqlInfo.Password, MySqlInfo.Port, false);
        }

        /// <summary>
        /// 验证移除除素材库数据并合并
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public async Task VerifyAllFields(string dbPath)
        {
            // The same call as AddNewFields, but it passes true as the final argument.
            await MySqlHelper.AddNewFields(typeof(LocalRes), MySqlInfo.Address, MySqlInfo.DataBaseName, MySqlInfo.Account, MySqlInfo.Password, MySqlInfo.Port, true);
        }
        #endregion

        public async Task<int> GetResDragDropCount(string resId)
        {
            MySqlHelper mySqlHelper = null;
            try
            {
                // Returns zero when no LocalRes row has that Id.
                mySqlHelper = CreateHelper();
                // This counts LocalRes rows whose Id equals resId, passed as a parameter.
                return await mySqlHelper.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM LocalRes WHERE Id = @ResId", new { ResId = resId });
            }
            finally
            {
                mySqlHelper?.Dispose();
            }
        }
        #region 灵感素材

        /// <summary>
        /// Resolving a database file per disk is not supported here and always throws.
        /// </summary>
        public Task<string> GetDbFilePath(string diskName, bool isVerify)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// All four inspiration-relation members throw NotSupportedException without touching the
        /// database.
        /// </summary>
        public Task<List<LocalInspirationOnlineRel>> GetInspirationOnlineRelList(string dbPath)
        {
            throw new NotSupportedException();
        }

        public Task<bool> AddInspirationOnlineRel(LocalInspirationOnlineRel relInfo, string disk)
        {
            throw new NotSupportedException();
        }

        public Task<bool> DeleteInspirationOnlineRel(string disk, string resId)
        {
            throw new NotSupportedException();
        }

        public Task<bool> UpdateInspirationOnlineRel(string disk, string resId, string syncTime)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region NAS

        /// <summary>
        /// Both NasExecute overloads throw before running the passed delegate, so the action or
        /// function is never invoked.
        /// </summary>
        public void NasExecute(Action action)
        {
            throw new NotSupportedException();
        }

        public T NasExecute<T>(Func<T> func)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
