/*
 * Runs two statements against the SQLite file that GetDbFilePath resolves. updateDb clears a
 * local_res row's image data and identifiers, stamps its syncTime and sets img_server_desynced.
 * getLocalResImgList returns the non-deleted local_res_img rows whose baseId is the resource's Id.
 * Each method opens its own SQLiteHelper and disposes it in a finally block, so the helper is
 * released even when a query throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using PelneZa;
using LocalManagement.Utils.Common;

namespace LocalManagement.Utils.DataBase
{
    public partial class PersonalMyAddDbUtil : IMyAddDb
    {
        public async Task<bool> updateDb(string disk, string resId, string syncTime)
        {
            // Both strings must parse as long before they are placed in the SQL text; a resId of
            // "12a" returns false without opening the database.
            if (!long.TryParse(syncTime, out var syncTimeValue) || !long.TryParse(resId, out var resIdValue))
            {
                return false;
            }

            string temp = null;
            SQLiteHelper sQLiteHelper = null;
            try
            {
                temp = await GetDbFilePath(disk);
                sQLiteHelper = new SQLiteHelper(temp);
                // Rows with deleted set are skipped, so a soft-deleted resource leaves result at 0
                // and the method returns false.
                string sql = $"update local_res set imgData=null,img_hd_identify=null,img_sm_identify=null,syncTime={syncTimeValue} , img_server_desynced=1 where id={resIdValue} and deleted=0";
                var result = await sQLiteHelper.ExecuteNoQueryAsync(sql);

                if (result > 0)
                {
                    TimeDbOperation(temp);
                }

                return result > 0;
            }
            finally
            {
                // Stays null if GetDbFilePath or the constructor threw, so there is nothing to
                // dispose.
                if (sQLiteHelper != null)
                {
                    sQLiteHelper.Dispose();
                }
            }
        }

        public async Task<List<LocalResImg>> getLocalResImgList(LocalRes resInfo)
        {
            string temp = null;
            SQLiteHelper sQLiteHelper = null;
            try
            {
                temp = await GetDbFilePath(resInfo.ResRelativePath);
                sQLiteHelper = new SQLiteHelper(temp);
                var res = await sQLiteHelper.GetListAsync<LocalResImg>($"select * from local_res_img where baseId={resInfo.Id} and deleted=0");
                return res;
            }
            finally
            {
                if (sQLiteHelper != null)
                {
                    sQLiteHelper.Dispose();
                }
            }
        }
    }
}
