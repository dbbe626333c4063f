/*
 * Creates the local resource and resource-image tables in a SQLite file, and counts a user's
 * collection rows that are not flagged deleted. CreateDb returns the path it was given; the count
 * resolves the database path before querying.
 */
using PelneZa;
using System;
using System.Threading.Tasks;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 企业用户数据库管理类
    /// </summary>
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        /// <summary>
        /// 在指定数据库中创建数据表
        /// </summary>
        /// <returns></returns>
        private static async Task<string> CreateDb(string dbPath)
        {
            try
            {
                using var connection = new SQLiteHelper(dbPath);
                // Runs the create statement from LocalRes, then the one from LocalResImg, on the
                // same connection.
                await connection.ExecuteScalarAsync<object>(LocalRes.GetCreateSql(), null);
                await connection.ExecuteScalarAsync<object>(LocalResImg.GetCreateSql(), null);
            }
            catch (Exception e)
            {
                // Errors are logged with their stack trace and not rethrown, so the caller still
                // receives the path.
                GlobalInfo.Log.Error($"获取当前数据库本地路径报错{e.StackTrace}");
            }
            return dbPath;
        }

        /// <summary>
        /// 查询用户收藏个数
        /// </summary>
        /// <returns></returns>
        public async Task<int> GetUserCollectionCount(int userId)
        {
            string dbPath = await GetDbFilePathInternal(false);
            using var connection = new SQLiteHelper(dbPath);
            // Only rows with isDelete = 0 count, so a user with no such rows yields 0; userId is
            // bound as a parameter.
            return await connection.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM ResCollection WHERE userId = @userId AND isDelete = 0", new { userId });
        }
    }
}
