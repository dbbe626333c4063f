/*
 * Pulls the cloud collection list page by page, records cloud and local counts, then passes that
 * list and a once-loaded relation dictionary to three sync steps in sequence, summing their
 * counts; any exception is logged and returned as failure with zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa.Global;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.ViewModels.Local.MyInspiration;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.ViewModels.Dialog;
using Window = System.Windows.Window;
using LocalManagement.Models.Api.Inspiration;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        private async Task<Tuple<bool, int>> SyncCollection(bool hasResult)
        {
            try
            {
                int pageSize = 50;
                var api = MyAddApi.GetMyAddApi();
                //同步合集夹子中的作品
                int pageIndex = 0;
                List<CollectionInfo> cloudCollection = new List<CollectionInfo>();
                int totalCount = 0;
                // Stops on a null or empty page, or on a short page; with 120 items and a size of
                // 50, pages of 50, 50 and 20 are fetched, then the loop ends.
                while (true)
                {
                    pageIndex++;

                    var res = await api.PullSyncList(pageIndex, pageSize, -1);
                    if (res == null || res.list.Count == 0)
                        break;
                    totalCount = res.total;
                    cloudCollection.AddRange(res.list);
                    if (res.list.Count < pageSize)
                        break;
                }

                // CloudCount takes the total reported by the last non-empty page, not the number
                // of items gathered.
                CloudCount = totalCount;
                LocalCount = ResList.Count;

                var collRelOnline = await LoadRelationDictAsync();

                var collectionCount = await SyncCollectionListAsync(collRelOnline, cloudCollection, hasResult);
                var relationCount = await SyncRelationsAsync(collRelOnline, cloudCollection, hasResult);
                var localCount = await SyncLocalListAsync(collRelOnline, cloudCollection, hasResult);

                return Tuple.Create(true, collectionCount + relationCount + localCount);
            }
            catch (Exception e)
            {
                LogManager.GetLog(GetType()).Error(e);
                // A failure anywhere, even midway through the sync steps, discards any counts
                // already made.
                return Tuple.Create(false, 0);
            }
        }
    }
}
