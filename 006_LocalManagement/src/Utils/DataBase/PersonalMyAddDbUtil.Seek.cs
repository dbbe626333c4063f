/*
 * Runs three table-setup SQL statements against the SQLite file at a given path, and counts one
 * table's rows for a user. Each method creates its own helper, rethrows any failure unchanged, and
 * releases the helper in finally.
 */
using System;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.DataModel.MyAdd;

namespace LocalManagement.Utils.DataBase
{
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        /// <summary>
        /// Hands back the path it was given only once all three statements have run; any failure
        /// reaches the caller instead.
        /// </summary>
        public static async Task<string> SeekMyAddDb(string dbPath)
        {
            {
                SQLiteHelper SQLiteHelper = null;
                try
                {
                    SQLiteHelper = new SQLiteHelper(dbPath);
                    // The scalar result is discarded, because the call is only used to execute the
                    // statement.
                    await SQLiteHelper.ExecuteScalarAsync<object>(LocalInspirationOnlineRel.GetCreateSql());
                    await SQLiteHelper.ExecuteScalarAsync<object>(LocalResImg.GetCreateSql());
                    await SQLiteHelper.ExecuteScalarAsync<object>(LocalResBase.GetLocalCreateSql());
                    return dbPath;
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    // This runs on success and on failure, and receives null if the constructor
                    // threw.
                    SqliteManager.CloseAndDisposeSQLiteHelper(SQLiteHelper);
                }

            }
        }

        /// <summary>
        /// 获取关系数量
        /// </summary>
        public static async Task<int> SelectRelNum(string dbPath, int userId)
        {
            {
                SQLiteHelper SQLiteHelper = null;
                try
                {
                    SQLiteHelper = new SQLiteHelper(dbPath);
                    // UserId is bound as a parameter, while the table name is spliced into the
                    // text; a user with no rows yields 0.
                    return await SQLiteHelper.ExecuteScalarAsync<int>($@"SELECT Count(Id) FROM {LocalInspirationOnlineRel.SQL_TABLENAME} Where UserId = @UserId", new { UserId = userId });
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    SqliteManager.CloseAndDisposeSQLiteHelper(SQLiteHelper);
                }

            }
        }
    }
}
