/*
 * Inserts and deletes image records in a SQLite database chosen by drive letter, which
 * GetDbFilePath turns into a file path. Each operation opens its own SQLiteHelper and disposes it
 * in finally.
 */
using PelneZa;
using System;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// MyAdd表对应的插入数据库操作
    /// </summary>
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        /// <summary>
        /// 插入MyAdd表数据
        /// </summary>
        /// <param name="dbFilePath">本地文件路径，用于确定磁盘驱动器</param>
        /// <param name="imageInfo">本地图片信息</param>
        /// <returns>插入成功，返回true</returns>
        public async Task<bool> InsertMyAddData(string dbFilePath, LocalResImg imageInfo)
        {
            bool result = false;

            SQLiteHelper sql = null;
            try
            {
                // Only the first character is taken as the drive, so "D:\pics" gives "D"; a null
                // path passes null on.
                string disk = dbFilePath?.Substring(0, 1);
                string dbPath = await GetDbFilePath(disk, false);
                sql = new SQLiteHelper(dbPath);

                int changedCount = await sql.InsertAsync(imageInfo, true);
                result = changedCount > 0;
            }
            finally
            {
                // Runs even when path lookup or insert throws; with no catch, the exception still
                // reaches the caller.
                sql?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// 创建或更新本地资源表
        /// </summary>
        /// <param name="dbPath">数据库路径</param>
        private static async Task AddNewFields(string dbPath)
        {
            await SQLiteBase.CreateTableByName(dbPath, typeof(LocalResBase), false);
        }

        /// <summary>
        /// 删除MyAdd表中对应图片数据
        /// </summary>
        /// <param name="disk">磁盘驱动器</param>
        /// <param name="resId">本地图片ID</param>
        /// <returns>是否删除成功，大于0，删除成功</returns>
        public async Task<bool> DeleteResBaseData(string disk, string resId)
        {
            bool result = false;

            string dbPath = await GetDbFilePath(disk, false);
            SQLiteHelper sql = null;
            try
            {
                sql = new SQLiteHelper(dbPath);

                // Single quotes in resId are doubled, so O'Brien becomes 'O''Brien' inside the SQL
                // literal.
                string where = $"ResId=\'{resId?.Replace("'", "''")}\'";
                int changedCount = await sql.DeleteAsync<LocalResBase>(where);
                // TimeDbOperation runs only after rows were actually deleted, so an unknown ResId
                // leaves it untouched.
                if (changedCount > 0)
                    TimeDbOperation(dbPath);
                result = changedCount > 0;
            }
            finally
            {
                sql?.Dispose();
            }

            return result;
        }
    }
}
