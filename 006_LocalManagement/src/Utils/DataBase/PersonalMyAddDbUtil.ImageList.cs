/*
 * Reads image entries and single resource records from a SQLite database chosen by the first
 * character of a relative path, opening a new helper for each call and disposing it in a finally
 * block even when the read throws.
 */
using PelneZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        public async Task<List<LocalResImg>> GetImageResListAsync(string dbFilePath)
        {
            SQLiteHelper helper = null;
            try
            {
                // Only the first character of the path selects the database; a null path passes
                // null through, while an empty string makes Substring throw.
                var file = await GetDbFilePath(dbFilePath?.Substring(0, 1), false);
                helper = new SQLiteHelper(file);
                var res = await helper.GetListAsync<LocalResImg>();
                return res;
            }
            finally
            {
                helper?.Dispose();
            }
        }
        public async Task<LocalRes> GetAsync(LocalRes resInfo)
        {
            SQLiteHelper helper = null;
            try
            {
                // Unlike the list method, there is no null check here, so a null resInfo or
                // ResRelativePath throws before any helper is created.
                var file = await GetDbFilePath(resInfo.ResRelativePath.Substring(0, 1), false);
                helper = new SQLiteHelper(file);
                var res = await helper.GetByIdAsync<LocalRes>(resInfo.Id);
                return res;
            }
            finally
            {
                helper?.Dispose();
            }
        }
    }
}
