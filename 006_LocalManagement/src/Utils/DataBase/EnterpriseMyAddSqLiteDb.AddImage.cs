/*
 * Inserts one image record into the local SQLite database file and reports success when the insert
 * affects at least one row.
 */
using PelneZa;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 企业版本的本地Sqlite数据库
    /// </summary>
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        /// <summary>
        /// 插入一个图片信息
        /// </summary>
        public async Task<bool> AddLocalResImage(LocalResImg imageInfo)
        {
            string dbPath = await GetDbFilePathInternal(false);
            // The helper is disposed when this block exits, including when the insert throws.
            using (var sqlite = new SQLiteHelper(dbPath))
            {
                // A count of zero rows gives false.
                return (await sqlite.InsertAsync<LocalResImg>(imageInfo, true) > 0);
            }
        }
    }
}
