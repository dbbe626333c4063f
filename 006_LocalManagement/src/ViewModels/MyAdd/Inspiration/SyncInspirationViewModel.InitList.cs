/*
 * Collects online-relation records for inspirations from each download disk's local database, and
 * reloads this view model's resource list. RefreshModel is static and walks the disks, skipping
 * any whose main database file is missing, and keys the records by ResId. InitList checks the sync
 * and login state, loads items on a background task, then replaces ResList and LocalCount and
 * toggles IsFinishInit around the load.
 */
using PelneZa;
using LocalManagement.EventArgss;
using LocalManagement.EventArgss.UC;
using LocalManagement.Models;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.Setting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using LocalManagement.ViewModels.Main;
using LocalManagement.Apis.MyAdd;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx
    {
        /// <summary>
        /// 刷新灵感在线数据
        /// </summary>
        /// <returns></returns>
        public static async Task<Dictionary<string, LocalInspirationOnlineRel>> RefreshModel()
        {
            // Returned even after a failure, holding whatever was gathered before the exception.
            Dictionary<string, LocalInspirationOnlineRel> inspirationOnlineRelMap = new Dictionary<string, LocalInspirationOnlineRel>();
            try
            {
                IMyAddDb myAddSqlService = new MyAddDbUtil(false).Db;
                //本地所有数据库
                foreach (var tDiskModel in DownLoadPathViewModel.GetDownLoadDisks(false))
                {
                    string mainDbName = await myAddSqlService.GetDbFilePath(tDiskModel.Model, true);
                    if (!File.Exists(mainDbName))
                    {
                        continue;
                    }
                    List<LocalInspirationOnlineRel> inspirationOnlineRels = await myAddSqlService.GetInspirationOnlineRelList(mainDbName);
                    foreach (var inspirationOnlineRel in inspirationOnlineRels)
                    {
                        // Stamped so each record carries the disk whose database it came from.
                        inspirationOnlineRel.DiskName = tDiskModel.Model;
                        // A later disk overwrites an earlier one with the same ResId: "a" found on
                        // disk X then disk Y maps to Y's record.
                        inspirationOnlineRelMap[inspirationOnlineRel.ResId] = inspirationOnlineRel;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole scan and is only logged, so the remaining disks are
                // not read.
                LogHelper.Error(typeof(SyncInspirationViewModel), "刷新灵感在线数据失败", ex);
            }
            return inspirationOnlineRelMap;
        }



        /// <summary>
        /// async void, so callers cannot await it or see its exceptions. Returns with an empty list
        /// and zero count when nobody is logged in, and leaves the list untouched while a sync is running.
        /// </summary>
        public async void InitList(bool isShowTip)
        {
            if (IsSyncing)
            {
                return;
            }
            ResList.Clear();
            LocalCount = 0;
            if (MainViewModel.UserInfo == null)
            {
                return;
            }
            if (IsSyncing)
            {
                return;
            }
            if (isShowTip)
            {
                SetOperationMessage("~正在刷新数据~", null);
            }
            // Stays false if the load throws, since it is set back to true only after the list is
            // replaced.
            IsFinishInit = false;
            // The load runs on the thread pool, and the rest of the method resumes on the calling
            // context.
            List<ThingInfo> list = await Task.Run(LoadThingListAsync);
            // Cleared again so the list holds exactly the loaded items and LocalCount matches
            // their number.
            ResList.Clear();
            ResList.AddRange(list);
            LocalCount = list.Count;
            if (isShowTip)
            {
                SetOperationMessage("~刷新数据完成~", null);
            }

            IsFinishInit = true;

        }

    }
}
