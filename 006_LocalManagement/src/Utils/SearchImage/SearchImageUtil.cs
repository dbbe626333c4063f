/*
 * Keeps a local search-by-image index in step with downloaded and added images, and turns a
 * search-by-image request into a string of matching ids. HandleSearchImage acts only on the first
 * page of a request that carries a search image. When the search service is running and its
 * database is initialized, it first awaits the import of entries from a download log, then asks
 * the service for ids and stores them on the request. WriteDownLog and UpdateNewLocalAddRes each
 * add an image to the service and then save a record in the database: source 1 for log entries,
 * source 2 for single added resources. When the service or database is unusable, or no ids come
 * back and no records exist, the update tool window is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using PelneZa;
using LocalManagement.Models.Api;
using LocalManagement.Utils.LogMan;
using LocalManagement.Utils.Request.Download;
using LocalManagement.ViewModels.MyAdd.Windows;
using Newtonsoft.Json;

namespace LocalManagement.Utils.SearchImage
{
    public class SearchImageUtil
    {
        #region >>> 更新本地搜索图片 >>>

        /// <summary>
        /// Returns true when no image search is needed (a later page or a blank search image) or
        /// when ids were found, and false in every other case.
        /// </summary>
        public async Task<bool> HandleSearchImage(ListParamInfo listParam)
        {
            SearchImageServiceUtil serService = null;
            SearchImageDbUtil service = null;
            try
            {
                if (listParam.PageIndex > 1 || string.IsNullOrWhiteSpace(listParam.SearchImage))
                    return true;
                // A missing user returns false without showing the update window.
                if (UserCacheUtil.UserInfo == null)
                    return false;
                // 本地查询条件初始化
                DataType dataType = (DataType)listParam.ResType;
                serService = new SearchImageServiceUtil();
                service = new SearchImageDbUtil();
                if (serService.IsRunSearchImageService() && service.IsDbInitialized())
                {
                    // The log import is awaited before the id query, so images imported from the
                    // log can already match.
                    await RunLocalSearch();
                    string imageIds = await Task.Run(() => serService.GetImageIdListAsync(dataType, listParam.SearchImage));
                    if (!string.IsNullOrWhiteSpace(imageIds))
                    {
                        listParam.SearchImageJalvoDorIds = imageIds;
                        return true;
                    }
                    // 调用服务
                    var list = await service.GetRecordList();
                    // An empty id result with existing records returns false without the window;
                    // only an empty record list falls through to the window below.
                    if (list.Any())
                        return false;
                }
                SearchImageToolUpdateViewModel.Show(dataType, listParam.SearchImage);
                return false;
            }
            finally
            {
                serService = null;
                service = null;
            }
        }

        private async Task RunLocalSearch()
        {
            // The log file sits in the application's base directory, and the import only runs when
            // that file exists.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "SearchImageDown.log";
            if (File.Exists(filePath))
                await Task.Run(() => WriteDownLog(filePath));
        }

        private async Task WriteDownLog(string downLogFile)
        {
            SearchImageServiceUtil service = null;
            SearchImageDbUtil dbService = null;
            try
            {
                // The syncing flag stays set for the whole import and is cleared in the finally
                // block, even after an exception.
                SearchImageStatus.Current.IsSyncing = true;
                List<DataType> dataTypeList = new List<DataType>
                {
                    DataType.FineImage, DataType.Wallpaper, DataType.SpriteImage
                };
                int resSource = 1;
                // The sync time defaults to now, but when source 1 already has records, the last
                // record's SyncTime is reused for every new entry.
                string syncTimeNew = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                dbService = new SearchImageDbUtil();
                service = new SearchImageServiceUtil();
                var list = await dbService.GetRecordList(resSource);
                if (list.Any())
                    syncTimeNew = list.Last().SyncTime;
                // Keys take the form RecordId_UserId_CompanyId_ResSource, so record 12 of user 3
                // in company 0 from source 1 gives "12_3_0_1". The list is not updated inside the
                // loop, so a line repeated within one file is not caught as a duplicate.
                List<string> keyList = list.Select(v => string.Format("{0}_{1}_{2}_{3}", v.RecordId, v.UserId, v.CompanyId, v.ResSource)).ToList();
                bool isAdd = false;
                string[] lines = await File.ReadAllLinesAsync(downLogFile);
                foreach (string line in lines)
                {
                    string[] values = line.Split(',', StringSplitOptions.None);
                    // A valid line has exactly five fields: type id, record id, path, user id and
                    // company id. A non-numeric field makes int.Parse throw, which jumps to the
                    // catch and deletes the log.
                    if (values.Length != 5)
                        continue;
                    int typeId = int.Parse(values[0]);
                    if (!dataTypeList.Contains((DataType)typeId))
                        continue;
                    int llId = int.Parse(values[1]);
                    string path = values[2].Trim();
                    int userId = int.Parse(values[3]);
                    int companyId = int.Parse(values[4]);
                    if (keyList.Contains(string.Format("{0}_{1}_{2}_{3}", llId, userId, companyId, resSource)))
                        continue;
                    // The cached copy is the source path with ".webp" appended. If it is still
                    // absent after the copy, the line is logged and skipped.
                    string cachePath = path + ".webp";
                    if (!FileUtil.IsFileExist(cachePath, true))
                        File.Copy(path, cachePath);
                    if (!FileUtil.IsFileExist(cachePath, true))
                    {
                        LogUtil.Logs($"新增图片:{path}|{cachePath}", LogUtil.LogType.SearchImage);
                        continue;
                    }
                    if (!service.AddImage((DataType)typeId, llId, cachePath, false))
                        continue;
                    var dbInfo = new LocalSearchImageInfo
                    {
                        RecordId = llId,
                        ResSource = resSource,
                        SyncTime = syncTimeNew,
                        UserId = userId,
                        CompanyId = companyId
                    };
                    if (await dbService.AddRecord(dbInfo))
                        isAdd = true;
                    else
                        LogUtil.Logs("\n---------------------- 以图搜图 down 图片 ----------------------" + $"\n图片：{llId}\n", LogUtil.LogType.SearchImage);
                }
                // The log is deleted only when at least one record was saved; otherwise it is kept
                // for the next run.
                if (isAdd)
                    FileUtil.DeleteFile(downLogFile, false, true);
            }
            catch (Exception)
            {
                FileUtil.DeleteFile(downLogFile, false, true);
            }
            finally
            {
                SearchImageStatus.Current.IsSyncing = false;
            }
        }

        /// <summary>
        /// Because this method is async void, callers cannot await it. Any exception is caught and
        /// logged here.
        /// </summary>
        public async void UpdateNewLocalAddRes(DataType dataType, int llId, string url)
        {
            SearchImageServiceUtil service = null;
            SearchImageDbUtil dbService = null;
            try
            {
                // 官方图和精灵图才保存到搜索图中
                List<DataType> dataTypeList = new List<DataType>
                {
                    DataType.FineImage, DataType.Wallpaper, DataType.SpriteImage
                };
                if (!dataTypeList.Contains(dataType))
                    return;
                // Source 2 marks single added resources. The company id is kept only in the Gsp
                // version and is 0 otherwise.
                int resSource = 2;
                int userId = UserCacheUtil.UserId;
                int companyId = PubTag.IsGspVersion ? UserCacheUtil.CompanyId : 0;
                dbService = new SearchImageDbUtil();
                service = new SearchImageServiceUtil();
                // 根据图片源照获取本地图片路径
                string cacheUrl = GlobalCache.GetCacheImageUrl(false, url, ".webp", false);
                if (!FileUtil.IsFileExist(cacheUrl, true))
                    await DownloadUtil.DownloadFileAsync(url, cacheUrl);
                // 检查本地图片是否存在
                if (!FileUtil.IsFileExist(cacheUrl, true))
                {
                    LogUtil.Logs($"新增图片:{url}|{cacheUrl}", LogUtil.LogType.SearchImage);
                    return;
                }
                string syncTimeNew = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The same sync-time rule as the log import applies, limited to records of source
                // 2.
                var list = await dbService.GetRecordList(resSource);
                if (list.Any())
                    syncTimeNew = list.Last().SyncTime;
                // 调用服务
                bool isFlag = service.AddImage(dataType, llId, cacheUrl, true);
                if (!isFlag)
                    return;
                var dbInfoNew = new LocalSearchImageInfo
                {
                    RecordId = llId,
                    ResSource = resSource,
                    SyncTime = syncTimeNew,
                    UserId = userId,
                    CompanyId = companyId
                };
                if (!await dbService.AddRecord(dbInfoNew))
                    LogUtil.Logs("\n-------------------------- 以图搜图 add 图片 --------------------------" + $"\n图片：{llId}\n", LogUtil.LogType.SearchImage);
            }
            catch (Exception ex)
            {
                LogUtil.Logs("\n---------------------- 以图搜图 add Standard 图片 ----------------------" + $"\n图片：{llId}\n", LogUtil.LogType.SearchImage, ex);
            }
            finally
            {
                service = null;
                dbService = null;
            }
        }


        #endregion
    }
}
