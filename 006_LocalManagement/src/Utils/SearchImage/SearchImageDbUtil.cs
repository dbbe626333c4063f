/*
 * Stores, lists and deletes image-search records in a SQLite file kept under the settings
 * directory. Each public data method first awaits GetDbFullPath, which checks sqlite_master and
 * creates the LocalSearchImageInfo table when the file or the table is absent. The method then
 * opens its own SQLiteHelper on that path for a single statement. Exceptions are logged and
 * swallowed, so callers get an empty list or false rather than an error.
 */
using PelneZa;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace LocalManagement.Utils.SearchImage
{
    /// <summary>
    /// 搜索图片数据库助手。
    /// </summary>
    public class SearchImageDbUtil
    {
        /// <summary>
        /// 检查数据库是否被初始化。
        /// </summary>
        /// <returns>如果已被初始化则返回 true，否则返回 false。</returns>
        public bool IsDbInitialized()
        {
            // This only tests that the file exists; it never opens it or calls GetDbFullPath, so a
            // file without the table still counts as initialized.
            return File.Exists(SettingUtil.GetSettingDir("local_db/SearchImage.db"));
        }

        /// <summary>
        /// 获取记录列表。
        /// </summary>
        /// <param name="resSource">资源来源。传 null 则为全部来源。</param>
        /// <returns>资源记录列表。</returns>
        public async Task<List<LocalSearchImageInfo>> GetRecordList(int? resSource)
        {
            try
            {
                // Each call repeats the table check, so the query below never runs against a
                // missing table.
                var dbPath = await GetDbFullPath();
                using (var db = new SQLiteHelper(dbPath))
                {
                    var sql = "SELECT * FROM LocalSearchImageInfo";
                    // A null resSource leaves the WHERE clause off, returning rows from every
                    // source.
                    if(resSource != null)
                    {
                        // For example, a resSource of 3 gives "SELECT * FROM LocalSearchImageInfo
                        // WHERE ResSource=3".
                        sql += " WHERE ResSource=" + resSource;
                    }
                    var list = await db.GetListAsync<LocalSearchImageInfo>(sql, null);
                    // This maps a null result to an empty list, so callers never receive null.
                    if (list == null)
                    {
                        return new List<LocalSearchImageInfo>();
                    }
                    return list;
                }
            }
            catch (Exception ex)
            {
                // After logging, control falls through to the empty list below, so callers cannot
                // tell a failure from having no records.
                GlobalInfo.Log.Error("列表 数据库获取记录列表", ex);
            }
            return new List<LocalSearchImageInfo>();
        }

        /// <summary>
        /// 增加一条记录。
        /// </summary>
        /// <param name="info">记录对象。</param>
        /// <returns>操作成功时返回 true。</returns>
        public async Task<bool> AddRecord(LocalSearchImageInfo info)
        {
            try
            {
                using (var db = new SQLiteHelper(await GetDbFullPath()))
                {
                    var count = await db.InsertAsync<LocalSearchImageInfo>(info, false);
                    // Success means at least one row was inserted.
                    return count > 0;
                }
            }
            catch(Exception ex)
            {
                GlobalInfo.Log.Error("列表 数据库添加记录", ex);
            }
            return false;
        }

        /// <summary>
        /// 删除一条记录。
        /// </summary>
        /// <param name="llId">软件ID。</param>
        /// <returns>操作成功时返回 true。</returns>
        public async Task<bool> DeleteRecord(int llId)
        {
            try
            {
                using (var db = new SQLiteHelper(await GetDbFullPath()))
                {                   
                    // This matches the RecordId column against llId; an id with no matching row
                    // yields a count of 0 and returns false, the same as an error.
                    var sql = $"DELETE FROM LocalSearchImageInfo WHERE RecordId={llId}";
                    var count = await db.ExecuteAsync(sql, null);
                    return count > 0;
                }
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error("列表 数据库删除记录", ex);
            }
            return false;
        }

        /// <summary>
        /// 获取数据库的绝对路径，数据表不存在时先创建。
        /// </summary>
        /// <returns>绝对路径。</returns>
        private async Task<string> GetDbFullPath()
        {
            // This starts true, so a missing file leads straight to table creation.
            var needCreate = true;
            var dbPath = SettingUtil.GetSettingDir("local_db/SearchImage.db");
            if (File.Exists(dbPath))
            {
                using (var db = new SQLiteHelper(dbPath))
                {
                    // The sqlite_master query returns 1 when the table exists and 0 otherwise.
                    var count = await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'LocalSearchImageInfo'", null);
                    if (count > 0)
                    {
                        needCreate = false;
                    }
                }
            }
            if (needCreate)
            {
                using (var db = new SQLiteHelper(dbPath))
                {
                    // This runs the CREATE statement built from the LocalSearchImageInfo type,
                    // both when the file is missing and when it exists without the table.
                    await db.ExecuteScalarAsync<object>(TableBuilderVip.BuildTable(typeof(LocalSearchImageInfo)).ToSql(), null);
                }
            }
            // Any exception from the check or the creation propagates to the caller's catch block.
            return dbPath;
        }
    }
}
