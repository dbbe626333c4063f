/*
 * Reads user resource records from a SQLite database. Each method gets the database file path from
 * GetDbFilePathInternal(false), opens its own SQLiteHelper and runs one query. It then disposes
 * the helper in a finally block, whether the query succeeds or throws, so no helper is shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.Utils.DataBase
{
    public partial class EnterpriseMyAddSqLiteDb : IMyAddDb
    {
        public async Task<List<LocalRes>> GetUserLocalReses(string dbPath, int userId)
        {
            dbPath = await GetDbFilePathInternal(false);
            
            SQLiteHelper sqLiteHelper = null;
            try
            {
                sqLiteHelper = new SQLiteHelper(dbPath);
                // The condition text is built from the integer userId, so userId 7 gives "WHERE
                // userId = 7".
                return await sqLiteHelper.GetListAsync<LocalRes>($"WHERE userId = {userId}", null);
            }
            finally
            {
                // The null check covers a SQLiteHelper constructor that threw before the variable
                // was assigned.
                sqLiteHelper?.Dispose();
            }
        }
        
        public async Task<List<LocalResImg>> GetUserLocalResImgs()
        {
            string dbPath = await GetDbFilePathInternal(false);

            SQLiteHelper sqLiteHelper = null;
            try
            {
                sqLiteHelper = new SQLiteHelper(dbPath);
                return await sqLiteHelper.GetListAsync<LocalResImg>();
            }
            finally
            {
                sqLiteHelper?.Dispose();
            }
        }
        
        public async Task<LocalRes> GetUserLocalRes(LocalRes resInfo)
        {
            string dbPath = await GetDbFilePathInternal(false);

            SQLiteHelper sqLiteHelper = null;
            try
            {
                sqLiteHelper = new SQLiteHelper(dbPath);
                // Only resInfo.Id is used for the lookup, and a null resInfo throws before the
                // query runs.
                return await sqLiteHelper.GetByIdAsync<LocalRes>(resInfo.Id);
            }
            finally
            {
                sqLiteHelper?.Dispose();
            }
        }
    }
}
