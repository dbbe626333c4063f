/*
 * Reconciles deletions between local inspiration resources and their cloud copies, in the
 * direction set by isSyncToCloud. DeleteInspiration indexes the local list ResList by local id and
 * syncList by collection id, then walks the stored local-online relations. Toward the cloud, it
 * deletes cloud records whose local resource is gone; otherwise it deletes local resources whose
 * cloud record is gone. Exceptions are logged and counted, not thrown, and the count is returned.
 */
using PelneZa;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using PelneZa.Models;
using LocalManagement.ViewModels.MyAdd;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Utils.DataBase;
using LocalManagement.Models;
using LocalManagement.Interfaces;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        private async Task<int> DeleteInspiration(List<CollectionInfo> syncList, Dictionary<string, LocalInspirationOnlineRel> relationDic)
        {
            int failCount = 0;
            // Later entries with the same LocalId overwrite earlier ones; a relation key missing
            // here means its local resource no longer exists.
            Dictionary<string, ThingInfo> userDic = new Dictionary<string, ThingInfo>();
            foreach (var item in ResList)
            {
                userDic[item.ResDetailInfo.LocalId] = item;
            }
            var bllInspiration = NasUtil.MyAddApi;
            var bllLocal = new MyAddDbUtil(false).Db;
            //本地已删除的资源，同步删除云端数据
            foreach (var item in relationDic)
            {
                // Only one of the two loops does work: the flag is read on every pass, so this
                // loop ends at once when syncing is not toward the cloud.
                if (!isSyncToCloud)
                {
                    break;
                }
                try
                {
                    if (userDic.ContainsKey(item.Key))
                    {
                        continue;
                    }
                    var relation = item.Value;
                    // The local relation row is removed only after the cloud delete returns true;
                    // a false result keeps the row and does not add to failCount.
                    if (await bllInspiration.DeleteInspirationSyncInfo(relation.OnlineResId))
                    {
                        await bllLocal.DeleteInspirationOnlineRel(relation.DiskName, relation.ResId);
                    }
                }
                catch (Exception ex)
                {
                    failCount++;
                    GlobalVarLocal.Instance.Error("删除云端同步数据失败：" + item.Value.OnlineResId, ex);
                }
            }
            Dictionary<int, CollectionInfo> collectionDic = new Dictionary<int, CollectionInfo>();
            foreach (var collection in syncList)
            {
                collectionDic[collection.CollectionId] = collection;
            }
            //云端已删除的资源，同步删除本地数据
            foreach (var item in relationDic)
            {
                if (isSyncToCloud)
                {
                    break;
                }
                try
                {
                    var resourceItem = new ResourceItem();
                    // Relations whose online id is still in syncList are kept, as are those whose
                    // local resource is already absent.
                    if (collectionDic.ContainsKey(item.Value.OnlineResId))
                    {
                        continue;
                    }
                    var key = item.Key;
                    if (!userDic.ContainsKey(key))
                    {
                        continue;
                    }
                    resourceItem.Thing = userDic[key];
                    SetOperationMessage("正在删除本地资源：", resourceItem.Thing.ResPath);
                    // The disk name is the first two characters of the path, e.g. "D:" from
                    // "D:\img\a.jpg"; a shorter path throws and is counted as a failure.
                    if (await bllLocal.DeleteInspirationOnlineRel(resourceItem.Thing.ResPath.Substring(0, 2), key))
                    {
                        //删除本地资源
                        await bllLocal.DeleteLocalResImages(resourceItem.Thing.ResDetailInfo, null);
                        //删除本地资源数据
                        if (await bllLocal.DeleteLocalRes(resourceItem.Thing.ResDetailInfo))
                        {
                            // The counter and existence check change only when the database row
                            // was actually removed.
                            LocalCount--;
                            NasUtil.Execute<bool>(resourceItem.ResourceExists);
                        }
                    }
                }
                catch (Exception ex)
                {
                    failCount++;
                    GlobalVarLocal.Instance.Error("删除资源数据失败：" + item.Value.OnlineResId, ex);
                }
            }
            return failCount;
        }
    }
}
