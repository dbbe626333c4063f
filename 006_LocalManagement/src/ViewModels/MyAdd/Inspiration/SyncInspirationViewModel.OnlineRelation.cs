/*
 * Fetches the first page of a collection's online sync list and stores the first entry's update
 * time, keyed by the thing's path prefix and detail id, in the local relation table; failures are
 * only logged.
 */
using System;
using System.Linq;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        /// <summary>
        ///     拉取线上灵感的最后更新时间，并记录本地数据与线上数据的关系
        /// </summary>
        private async void SyncOnlineRelation(IMyAddApi api, IMyAddDb database, CollectionInfo collection, ThingInfo thing)
        {
            try
            {
            var syncInfo = await api.PullSyncList(1, 50, collection.coll_id);

            long lastGetTime = 0; //最后拉取时间
            // A null or empty list falls back to the current Unix time in seconds.
            if (syncInfo != null && syncInfo.list.Count > 0)
                lastGetTime = syncInfo.list.First().update_time;
            else
                lastGetTime = DateTimeOffset.Now.ToUnixTimeSeconds();

            // Substring throws when ResPath is under two characters; the catch below logs it.
            await database.UpdateInspirationOnlineRel(thing.ResPath.Substring(0, 2),
                (string)thing.ResDetailInfo.Id, lastGetTime.ToString()); //记录关系表
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error("记录灵感线上关系出错", ex);
            }
        }
    }
}
