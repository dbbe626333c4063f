/*
 * Pushes local inspiration collections to the sync service. SyncToCloud checks the requested
 * collections against their local-to-online relations, asks the user before going on when the
 * cloud copy is newer, and passes each remaining collection to SyncItemToCloud. SyncItemToCloud
 * hashes and uploads the image files, posts the collection, then refreshes the relation's share
 * URL in memory and in the default database. The update time it returns is written back to both
 * the sync item and the relation, so the next run compares against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using System.IO;
using LocalManagement.Models.Api.Inspiration;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using PelneZa;
using PelneZa.Dialog;
using LocalManagement.Helper;
using LocalManagement.Interface.MyAdd;
using LocalManagement.Controls;

namespace LocalManagement.ViewModels.MyAdd.Inspiration {
    /// <summary>
    /// 灵感合集云端同步
    /// </summary>
    public partial class SyncInspirationViewModel : ScreenEx {
        
        /// <summary>
        /// 同步灵感合集到云端
        /// </summary>
        /// <param name="relationDic"></param>
        /// <param name="isSyncToCloud">代表当前为向上同步,如果不是,则为向下同步</param>
        /// <param name="syncList"></param>
        /// <returns></returns>
        public async Task<int> SyncToCloud(Dictionary<string, LocalInspirationOnlineRel> relationDic, bool isSyncToCloud, List<CollectionInfo> syncList) {
            try {
                // Null or empty input returns 2 before any database work; the other results are 1
                // when the user declines, 3 on any exception and 0 on success.
                if (syncList == null || syncList.Count < 1) {
                    return 2;
                }

                // Keyed by resource path, so two local files with the same path make ToDictionary
                // throw, which ends in the catch with result 3.
                Dictionary<string, ThingInfo> allLocalThing = GetAllLocalFiles().ToDictionary(e => e.ResPath, e => e);

                //获取同步接口
                var apiService = MyAddHelper.GetApiService();
                int updateTimeFlag = 0;
                var ob = GetDatabase();
                var collectionDic = ob.Select<LocalManagement.Models.Api.Inspiration.CollectionInfo>().ToDictionary(e => e.coll_id, e => e);
                foreach (var relationItem in relationDic) {
                    // A LastDate of 0 marks a relation that has never been synced, so it cannot
                    // conflict.
                    if (relationItem.Value.LastDate == 0) {
                        continue;
                    }

                    // Counts cloud collections that changed since the last sync: with LastDate
                    // 100, an update_time of 150 adds 1 and an update_time of 90 adds nothing.
                    updateTimeFlag = updateTimeFlag + syncList.Count(e => e.coll_id == relationItem.Value.OnlineResId && e.update_time > relationItem.Value.LastDate);
                }
                if (updateTimeFlag > 0) {
                    var confirmSyncDlg = new MessageBoxDlg() {
                        InputContent = new MessageBoxDto() {
                            Title = "警告",
                            Message = "目前本地已同步的部分合集与云端已同步的部分合集产生冲突,\n需要再次拉取云端合集信息才能进行同步,是否还要继续操作?"
                        }
                    };
                    confirmSyncDlg.ShowDialog();

                    // Any answer other than YES stops with 1 before anything is uploaded.
                    if (confirmSyncDlg.DialogResult != DialogResultEnum.YES) {
                        return 1;
                    }
                }

                foreach (var relationItem in relationDic) {
                    var syncItem = syncList.FirstOrDefault(e => e.coll_id == relationItem.Value.OnlineResId);
                    if (syncItem == null) {
                        continue;
                    }
                    // Conflicting collections are skipped here even after the user confirms, so
                    // only collections that were never synced or are unchanged go on.
                    if (relationItem.Value.LastDate != 0 && syncItem.update_time > relationItem.Value.LastDate) {
                        continue;
                    }
                    var syncResult = await SyncItemToCloud(syncItem, allLocalThing.Values.ToList(), relationItem.Value, isSyncToCloud, apiService, relationDic, collectionDic, ob);
                    syncItem.update_time = syncResult.update_time;
                    // Stored as an int; the conflict check on the next run compares against this
                    // value.
                    relationItem.Value.LastDate = (int)syncResult.update_time;
                }

                ob.Close();
                return 0;
            }
            catch (Exception ex) {
                HiLogHelper.PrintError(nameof(SyncInspirationViewModel), "SyncToCloud", ex);
                return 3;
            }
        }

        /// <summary>
        /// 同步一个合集到云端
        /// </summary>
        /// <param name="item"></param>
        /// <param name="allLocalFiles">所有本地文件信息</param>
        /// <param name="relationInfo"></param>
        /// <param name="isSyncToCloud">代表当前为向上同步,如果不是,则为向下同步</param>
        /// <param name="apiService"></param>
        /// <param name="relationDic"></param>
        /// <param name="collectionDic"></param>
        /// <param name="ob"></param>
        /// <returns></returns>
        private async Task<SyncResult> SyncItemToCloud(CollectionInfo item, List<ThingInfo> allLocalFiles, LocalInspirationOnlineRel relationInfo, bool isSyncToCloud, IMyAddApi apiService, Dictionary<string, LocalInspirationOnlineRel> relationDic, Dictionary<int, LocalManagement.Models.Api.Inspiration.CollectionInfo> collectionDic, IMyAddDb ob) {
            // Every image path below is built from the relation's ResId folder under the
            // inspiration root.
            string localResPath = Path.Combine(ConstDef.InspirationPath, relationInfo.ResId);
            item.source_path = relationInfo.DiskName;
            // When syncing down, the local collection is created first so that the file paths
            // below exist.
            if (!isSyncToCloud) {
                //如果是下载的话,那么检测到本地不存在那么创建一个合集吧
                await API.InspirationCollection._SyncDownloadCollectionBase(localResPath, item, relationInfo.Id, relationInfo.UserId);
            }

            item.cuids = relationInfo.Uids;

            foreach (var imageInfo in item.imgs) {
                ImageOnlineInfo uploadImage = imageInfo;

                //灵感备份接口不需要这个参数
                uploadImage.img_id = "";

                string fileFullName = Path.Combine(localResPath, imageInfo.file_name);
                var findFile = allLocalFiles.FirstOrDefault(e => e.ResPath == fileFullName);
                if (findFile != null) {
                    // Tags and labels come from the matching local file; an image with no local
                    // record keeps its current values.
                    uploadImage.tag = findFile.ResDetailInfo.tags == null ? null : findFile.ResDetailInfo.tags.Values.ToList();
                    uploadImage.label_oplog = findFile.ResDetailInfo.labels == null ? null : findFile.ResDetailInfo.labels.Values.ToList();
                }

                // The MD5 is computed for every image, including ones skipped below, and .Result
                // blocks until hashing finishes.
                imageInfo.file_hash = BigFileOss.GetFileHashAsync(fileFullName, HashType.MD5).Result;
                imageInfo.file_ext = Path.GetExtension(fileFullName);
                uploadImage.file_ext = imageInfo.file_ext;
                uploadImage.file_hash = imageInfo.file_hash;
                // An upward sync reuses an existing URL; a downward sync, or an image without a
                // URL, is always uploaded again.
                if (!string.IsNullOrEmpty(imageInfo.file_url) && isSyncToCloud) {
                    continue;
                }

                string ossUrl = await apiService.UploadFile(fileFullName, Path.GetExtension(fileFullName), ConstDef.BucketType);
                imageInfo.file_url = ossUrl;
            }

            var apiItem = item;
            // The whole collection, carrying the new URLs, hashes and cuids, is sent as JSON; the
            // returned coll_id and update_time drive the share lookup and the caller's
            // bookkeeping.
            var result = await apiService.PostCore<SyncResult>("sync-coll/sync", JsonConvert.SerializeObject(apiItem), "", ob);

            //再次获取该合集的最后有效url
            var miCollLastInfo = await apiService.GetCore<System.Collections.Concurrent.ConcurrentBag<Galbevel_ShareFileUrl>>($"share/http/collection_last_shares/{result.coll_id}", ob);

            //更新分享url
            var relationInfoItem = relationDic.Values.FirstOrDefault(e => e.OnlineResId == result.coll_id && e.LocalResId == relationInfo.LocalResId);
            // The first returned share supplies the URL, and no shares set it to an empty string.
            // If no relation matches both ids, this line throws and SyncToCloud reports 3.
            relationInfoItem.ShareUrl = miCollLastInfo == null || miCollLastInfo.Count < 1 ? "" : miCollLastInfo.First().file_url;


            // The share URL is saved by relation Id through a separate default database
            // connection, which is disposed when the block ends.
            using (var mdb = Db_Factory.Get_DefaultDb()) {

                //更新本地列表
                mdb.Update<LocalInspirationOnlineRel>(e => e.ShareUrl, relationInfoItem.ShareUrl, relationInfoItem.Id);
            }

            return result;
        }
    }
}
