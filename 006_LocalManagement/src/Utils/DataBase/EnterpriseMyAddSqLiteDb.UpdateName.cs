/*
 * Updates stored LocalRes and LocalResImg records in the SQLite file returned by
 * GetDbFilePathInternal(false). Each call opens its own SQLiteHelper and closes it in finally, so
 * exceptions still propagate but the helper is released.
 */
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.Utils.DataBase
{
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        public async Task<string> UpdateResNameById(int resID, LocalRes resInfo)
        {
            // Doubles as the result: it holds the database path, which is returned on success and
            // replaced by an empty string when no row changed.
            string cont = string.Empty;
            SQLiteHelper resDb = null;
            try
            {
                cont = await GetDbFilePathInternal(false);
                resDb = new SQLiteHelper(cont);
                int n = await resDb.UpdateAsync<LocalRes>(resInfo);
                // When zero rows are affected, AddNewFields(null) is called and the update is
                // tried once more; a second zero ends the attempt.
                if (n == 0)
                {
                    await AddNewFields(null);
                    n = await resDb.UpdateAsync<LocalRes>(resInfo);
                }
                if (n <= 0)
                {
                    cont = "";
                }
            }
            finally
            {
                if (resDb != null)
                {
                    resDb.Close();
                    resDb = null;
                }
            }

            return cont;
        }

        public async Task<bool> UpdateResImgNameById(string sqlName, LocalResImg imageInfo)
        {
            bool succ = false;
            SQLiteHelper resHelper = null;
            try
            {
                var dbPath = await GetDbFilePathInternal(false);
                resHelper = new SQLiteHelper(dbPath);
                var n = await resHelper.UpdateAsync<LocalResImg>(imageInfo);
                // Only a positive affected-row count returns true.
                if (n > 0)
                {
                    succ = true;
                }
            }
            finally
            {
                if (resHelper != null)
                {
                    resHelper.Close();
                    resHelper = null;
                }
            }

            return succ;
        }
    }
}
