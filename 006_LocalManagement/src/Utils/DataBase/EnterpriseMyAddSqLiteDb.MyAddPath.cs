/*
 * Returns the path of the local database file, creating it from a template if it is missing. When
 * asked to verify a new file, it runs one stored SQL statement against every database from
 * GetAllDbs and deletes the new file if none of them reports changed rows.
 */
using PelneZa;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        #region 本地直链
        public async Task<string> GetLocalMyAddPath(bool isVerify)
        {
            EnterpriseMyAddSqLiteDb enterpriseMyAddSqLiteDb = this;
            string dbPath = await enterpriseMyAddSqLiteDb.GetDbFilePathInternal(false);
            // An existing file is returned at once, without the verification pass.
            if (File.Exists(dbPath))
                return dbPath;
            string resDbDir = string.Concat(Directory.GetCurrentDirectory(), "\\res\\enterprise_res_v5.db");
            // The template is found under the process working directory, not the executable's
            // folder. If creation fails, null is returned.
            if (!SQLiteHelper.CreateDBWithPath(dbPath, resDbDir))
                return null;
            if (!isVerify)
                return dbPath;
            int result = 0;
            using (IEnumerator<string> enumerator = GetAllDbs().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string item = enumerator.Current;
                    SQLiteHelper sqLiteHelper = new SQLiteHelper(string.Format("data source={0}", item));
                    string sql = LocalRes.ent_sql_my_add;
                    // Counts databases whose statement affected at least one row. For example, row
                    // counts of 0, 2 and 0 give a result of 1.
                    if (await sqLiteHelper.ExecuteNonQueryAsync(CommandType.Text, sql, Array.Empty<SQLiteParameter>()) > 0)
                        ++result;
                }
            }
            // The path is returned even when the file has just been deleted.
            if (result <= 0)
                File.Delete(dbPath);

            return dbPath;
        }
        #endregion

    }
}
