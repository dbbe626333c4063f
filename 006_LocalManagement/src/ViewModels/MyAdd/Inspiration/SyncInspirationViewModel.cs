/*
 * Records the cloud sync list's total count, then loads local Inspiration resources, returning an
 * empty list on any error.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.Views.MyAdd.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        private async Task<List<ThingInfo>> LoadAiResource()
        {
            try
            {
                var sync = await LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi().PullSyncList(1, 50, -1);

                // A null response sets CloudCount to 0.
                this.CloudCount = sync?.total ?? 0;

                // Reached only after the cloud call succeeds, so a failed pull also skips the
                // local load.
                return await MyAddDbUtil.GetAllLocalRes(false, PelneZa.DataType.Inspiration);
            }
            catch (Exception ex)
            {
                LocalManagement.Logs.LogHelper.Log(nameof(SyncInspirationViewModel), ex);

                // Either call throwing yields an empty list, never null.
                return new List<ThingInfo>();
            }
        }
    }
}
