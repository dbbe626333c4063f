using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// Links between local resources and online inspiration collections, kept in the
    /// InspirationOnlineRel table that EnsureTableExist creates (Id = online collection id,
    /// ResId = local resource id).
    /// </summary>
    public partial class EnterpriseMyAddSqLiteDb
    {
        public async Task<List<LocalInspirationOnlineRel>> GetInspirationOnlineRelList(string dbPath)
        {
            var path = string.IsNullOrEmpty(dbPath) ? await GetDbFilePathInternal(false) : dbPath;
            await EnsureTableExist(path);
            using (var db = new SQLiteHelper(path))
            {
                return await db.GetListAsync<LocalInspirationOnlineRel>("SELECT Id AS OnlineResId, ResId, SyncTime FROM InspirationOnlineRel");
            }
        }

        public async Task<bool> AddInspirationOnlineRel(LocalInspirationOnlineRel relInfo, string disk)
        {
            var path = await GetDbFilePathInternal(false);
            await EnsureTableExist(path);
            using (var db = new SQLiteHelper(path))
            {
                return await db.ExecuteAsync("INSERT INTO InspirationOnlineRel (Id, ResId, SyncTime) VALUES (@Id, @ResId, @SyncTime)",
                    new { Id = relInfo.OnlineResId.ToString(), relInfo.ResId, relInfo.SyncTime }) > 0;
            }
        }

        public async Task<bool> DeleteInspirationOnlineRel(string disk, string resId)
        {
            var path = await GetDbFilePathInternal(false);
            await EnsureTableExist(path);
            using (var db = new SQLiteHelper(path))
            {
                return await db.ExecuteAsync("DELETE FROM InspirationOnlineRel WHERE ResId = @resId", new { resId }) > 0;
            }
        }

        public async Task<bool> UpdateInspirationOnlineRel(string disk, string resId, string syncTime)
        {
            var path = await GetDbFilePathInternal(false);
            await EnsureTableExist(path);
            using (var db = new SQLiteHelper(path))
            {
                return await db.ExecuteAsync("UPDATE InspirationOnlineRel SET SyncTime = @syncTime WHERE ResId = @resId", new { syncTime, resId }) > 0;
            }
        }

        public void NasExecute(Action action)
        {
            action.Invoke();
        }

        public T NasExecute<T>(Func<T> func)
        {
            return func.Invoke();
        }
    }
}
