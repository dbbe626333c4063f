/*
 * Removes rows from the SQLite localRes table, either a whole resource or one filtered by image
 * ID. Each method opens its own SQLiteHelper on the path from GetDbFilePathInternal(false),
 * deletes, then shrinks the database in a finally block.
 */
using System;
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.Utils.DataBase
{
    #region SqLiteMyAddDb
    /// <summary>
    /// SqLite 增删改查
    /// </summary>
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        /// <summary>
        /// 删除本地资源
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DeleteLocalResAsync(LocalRes resInfo)
        {
            var b = false;
            var strPath = await GetDbFilePathInternal(false);
            var sqLite = new SQLiteHelper(strPath);
            try
            {
                #region
                var item = await sqLite.DeleteAsync<LocalRes>(resInfo);
                var endQuery = $"delete from localRes where id='{EscapeSqlValue(resInfo.Id)}'";
                await sqLite.ExecuteNonQueryAsync(endQuery, null);
                // Success reflects only the DeleteAsync row count; the count from the id-based
                // delete above is discarded.
                b = item > 0;
                #endregion
            }
            finally
            {
                // Runs even when a delete throws; with no catch, the exception still reaches the
                // caller.
                sqLite?.ExecuteShrinkMemory(); //收缩数据库文件大小
            }
            return b;
        }

        /// <summary>
        /// 删除关联ImageID
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DeleteToxImageIdAsync(LocalRes resInfo, string imageId)
        {
            var b = false;
            var strPath = await GetDbFilePathInternal(false);
            var sqLite = new SQLiteHelper(strPath);
            try
            {
                #region

                var endQuery = $"delete from localRes where id='{EscapeSqlValue(resInfo.Id)}'";
                // A null or empty imageId deletes by id alone; otherwise ToxImageIds must equal
                // imageId exactly, so "a" does not match "a,b".
                if (!string.IsNullOrEmpty(imageId))
                {
                    endQuery = endQuery + " and ToxImageIds='" + EscapeSqlValue(imageId) + "'";
                }
                var item = await sqLite.ExecuteNonQueryAsync(endQuery, null);
                // True only when at least one row was removed.
                b = item > 0;

                #endregion
            }
            finally
            {
                sqLite?.ExecuteShrinkMemory();//收缩数据库文件大小
            }
            return b;
        }
    }
    #endregion
}
