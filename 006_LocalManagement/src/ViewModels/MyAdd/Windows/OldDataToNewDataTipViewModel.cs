/*
 * Runs a one-time migration of old resource records, whose renderer list is empty, into the newer
 * renderer-list format, from a modal prompt window. Show checks several conditions and only opens
 * the dialog when all of them pass. Determine collects the old records, backs up and verifies the
 * databases, then hands the records to ConvertOldResAsync. ConvertOldResAsync builds renderer
 * paths for each record through the file or folder helper, pushes them, writes them back to the
 * database and reports progress through bound properties. A flag file held open during conversion
 * lets IsOldDataConverting report a running migration in enterprise mode, and "do not remind"
 * choices are kept under CacheKey.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.ViewModels.MyAdd.Single;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    public partial class OldDataToNewDataTipViewModel : ScreenEx
    {
        /// <summary>
        /// Shared key used both in the in-memory cache, for the per-session choice, and as the
        /// element name in the local plugin config, for the permanent choice; Show reads both.
        /// </summary>
        public static string CacheKey => "OldDataToNewDataTipViewModel_IsNotTipThisTime";

        /// <summary>
        /// Application base directory with one resource substring replaced by another; the error
        /// log and the record file live under it.
        /// </summary>
        private static string BaseDir => AppDomain.CurrentDomain.BaseDirectory.Replace(GetResourceString(22896), GetResourceString(22914));

        private static string ErrorLogPath => Path.Combine(BaseDir, GetResourceString(22946));

        private static string RecordFilePath => Path.Combine(BaseDir, GetResourceString(22980));

        /// <summary>
        /// Flag file under the data path that ConvertOldResAsync opens exclusively for the whole
        /// run; IsFileInUse probes it.
        /// </summary>
        private static string ConvertFlagPath => Path.Combine(GlobalInfo.DataPath, GetResourceString(23024));

        private bool? _IsNotTipThisTime;

        /// <summary>
        /// 本次不再提醒
        /// </summary>
        public bool? IsNotTipThisTime
        {
            get => _IsNotTipThisTime;
            set
            {
                // The value is written to the cache as its string form, so null becomes an empty
                // string. Show later turns that string back into a bool.
                Set(ref _IsNotTipThisTime, value);
                GlobalCache.SetCache(CacheKey, _IsNotTipThisTime.ToString());
            }
        }

        private bool? _IsNotTipNever;

        /// <summary>
        /// 永久不再提醒
        /// </summary>
        public bool? IsNotTipNever
        {
            get => _IsNotTipNever;
            set
            {
                // Persisted as an XElement named by CacheKey, so the choice survives restarts;
                // Show reads the same element back with GetElementAsync.
                Set(ref _IsNotTipNever, value);
                GlobalCache.LocalPluginConfig.SetElement(new XElement(CacheKey, _IsNotTipNever));
            }
        }

        private int _OldCount;

        /// <summary>
        /// 老数据文件数量
        /// </summary>
        public int OldCount
        {
            get => _OldCount;
            set => Set(ref _OldCount, value);
        }

        private string _TipMsg;

        public string TipMsg
        {
            get => _TipMsg;
            set => Set(ref _TipMsg, value);
        }

        private int _SuccessCount;

        /// <summary>
        /// 迁移老数据成功文件数量
        /// </summary>
        public int SuccessCount
        {
            get => _SuccessCount;
            set => Set(ref _SuccessCount, value);
        }

        private bool _IsStartToConvert;

        /// <summary>
        /// 数据迁移中
        /// </summary>
        public bool IsStartToConvert
        {
            get => _IsStartToConvert;
            set => Set(ref _IsStartToConvert, value);
        }

        private bool _IsFinishConvert;

        /// <summary>
        /// 数据迁移完成
        /// </summary>
        public bool IsFinishConvert
        {
            get => _IsFinishConvert;
            set => Set(ref _IsFinishConvert, value);
        }

        private int _ProgressBarValue;

        /// <summary>
        /// 数据迁移进度
        /// </summary>
        public int ProgressBarValue
        {
            get => _ProgressBarValue;
            set => Set(ref _ProgressBarValue, value);
        }

        private bool _IsShowTipMsg;

        /// <summary>
        /// 显示提示信息
        /// </summary>
        public bool IsShowTipMsg
        {
            get => _IsShowTipMsg;
            set => Set(ref _IsShowTipMsg, value);
        }

        /// <summary>
        /// The count comes from GlobalCache.ExistOldDataCount and is frozen into TipMsg here. It is
        /// not refreshed while the window is open.
        /// </summary>
        public OldDataToNewDataTipViewModel()
        {
            DisplayName = "迁移老数据进度";
            OldCount = GlobalCache.ExistOldDataCount;
            TipMsg = $"系统检测到您存在{OldCount}份MPCPartnerPack2.0的批次数据。为确保顺利使用MPCPartner3.0，请先完成数据迁移。";
        }

        private static string GetResourceString(int id)
        {
            return ResourceStrings.ResourceLookup.GetResource(id);
        }

        /// <summary>
        /// 是否完成迁移
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> Show()
        {
            // Leftover migration records are pruned on a worker thread before any other check, so
            // this runs even when the dialog is not shown.
            if (File.Exists(RecordFilePath))
            {
                await Task.Run(() => ClearRecords());
            }
            // Each guard below returns false without showing anything: no user, nothing to
            // migrate, the window is already open, either "do not remind" choice is set, or an
            // enterprise migration is already running.
            if (GlobalCache.UserInfo == null)
            {
                return false;
            }
            if (GlobalCache.ExistOldDataCount == 0)
            {
                return false;
            }
            if (WindowUtil.GetWindowDataContext<OldDataToNewDataTipViewModel>() != null)
            {
                return false;
            }
            XElement config = await GlobalCache.LocalPluginConfig.GetElementAsync(CacheKey);
            // The permanent setting is checked first; an element whose value is "True" suppresses
            // the prompt.
            if (config != null && Convert.ToBoolean(config.Value))
            {
                return false;
            }
            if (Convert.ToBoolean(GlobalCache.GetCache<string>(CacheKey)))
            {
                return false;
            }
            if (GlobalCache.IsEnterprise)
            {
                GlobalInfo.Log.Info(string.Format(GetResourceString(45542), GlobalInfo.CompanyPermission?.is_root_role), null);
                // Passes false so the probe stays silent; the prompt is simply skipped while the
                // flag file is in use.
                if (IsOldDataConverting(false))
                {
                    return false;
                }
            }
            Dictionary<string, object> dic = new Dictionary<string, object>()
            {
                {"Width",300},
                {"Height",525},
                {"ResizeMode",ResizeMode.NoResize}
            };
            // The dialog is modal, 300 by 525, not resizable. The result is IsFinishConvert after
            // it closes, so closing before conversion finishes returns false.
            var vm = new OldDataToNewDataTipViewModel();
            await WindowUtil.ShowDialogAsync(vm, dic);
            return vm.IsFinishConvert;
        }

        public override async void Determine()
        {
            if (GlobalCache.UserInfo == null)
            {
                ShowMessage(GetResourceString(45336));
                return;
            }
            // In an enterprise context only the root role may start the migration.
            if (GlobalCache.IsEnterpriseMember)
            {
                ShowMessage(GetResourceString(45350));
                return;
            }
            // Only records with an empty RendererList count as old data. A list that holds only
            // converted records leads to a message and an early return.
            IsShowTipMsg = true;
            TipMsg = GetResourceString(45406);
            List<ThingInfo> oldResList = new List<ThingInfo>();
            // ExecuteTask yields a task that itself produces the loading task, so the inner task
            // is awaited separately to get the list.
            var loadTask = await NasUtil.ExecuteTask<Task<List<ThingInfo>>>(() => MyAddDbUtil.GetAllLocalRes(true, DataType.Personal));
            var resList = await loadTask;
            foreach (var item in resList)
            {
                if (string.IsNullOrEmpty(item.ResDetailInfo.RendererList))
                {
                    oldResList.Add(item);
                }
            }
            if (!oldResList.Any())
            {
                ShowMessage(GetResourceString(45438));
                return;
            }
            TipMsg = GetResourceString(45468);
            // A failed backup or verification stops here, before IsStartToConvert is set, so no
            // record is touched.
            if (!await BackupAndVerifyDbAsync())
            {
                return;
            }
            TipMsg = GetResourceString(45496);
            IsStartToConvert = true;
            // Same double await as the loading step. TipMsg only changes to the final text after
            // every record has been processed.
            var convertTask = await NasUtil.ExecuteTask<Task>(() => ConvertOldResAsync(oldResList));
            await convertTask;
            TipMsg = GetResourceString(45526);
        }

        /// <summary>
        /// 备份并校验数据库
        /// </summary>
        private async Task<bool> BackupAndVerifyDbAsync()
        {
            // Any exception from backup or verification is logged, shown to the user and turned
            // into false, which makes Determine stop.
            try
            {
                // Enterprise mode backs up one database file, and only when online; verification
                // runs even in offline mode. Personal mode checks every disk for two database
                // variants, set by the constructor flag, and backs up and verifies each file that
                // exists.
                if (GlobalCache.IsEnterprise)
                {
                    var enterpriseMyAddDbUtil = new EnterpriseMyAddDbUtil(true);
                    if (!GlobalCache.IsOfflineMode)
                    {
                        await NasUtil.Execute<Task>(async () =>
                        {
                            string dbFile = await enterpriseMyAddDbUtil.GetDbFilePath("", false);
                            BackupDbFile(dbFile);
                        });
                    }
                    await enterpriseMyAddDbUtil.VerifyAllFields(null);
                }
                else
                {
                    var personalMyAddDbUtil = new EnterpriseMyAddSqLiteDb(false);
                    var personalMyAddDbUtil2 = new EnterpriseMyAddSqLiteDb(true);
                    foreach (var disk in DiskUtil.GetDiskList(false))
                    {
                        string diskName = disk.DiskName;
                        if (personalMyAddDbUtil.IsExistDbFile(diskName))
                        {
                            string dbFile = await personalMyAddDbUtil.GetDbFilePath(diskName, true);
                            if (File.Exists(dbFile))
                            {
                                BackupDbFile(dbFile);
                                await personalMyAddDbUtil.VerifyAllFields(dbFile);
                            }
                        }
                        if (personalMyAddDbUtil2.IsExistDbFile(diskName))
                        {
                            string dbFile = await personalMyAddDbUtil2.GetDbFilePath(diskName, true);
                            if (File.Exists(dbFile))
                            {
                                BackupDbFile(dbFile);
                                await personalMyAddDbUtil2.VerifyAllFields(dbFile);
                            }
                        }
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                GlobalInfo.Log.Error(GetResourceString(45272), ex);
                ShowMessage(GetResourceString(45306));
                return false;
            }
        }

        /// <summary>
        /// Always returns one RendererPath for a resource stored as a single file. A RendererFlag
        /// of 1 gives Number 2 with the "error" renderer; any other value gives Number 1 with
        /// "main". For example, flag 0 gives Number 1 and the main renderer id.
        /// </summary>
        private List<RendererPath> GetFileRendererPaths(DataType type, ThingInfo thingInfo, List<RendererTypeInfo> rendererTypeInfos)
        {
            string resAbsolutePath = thingInfo.ResDetailInfo.ResRelativePath;
            var isMain = thingInfo.ResDetailInfo.RendererFlag == 1? false : true;
            RendererPath rendererPath = new RendererPath()
            {
                Number = isMain ? 1 : 2,
                RendererId = rendererTypeInfos.FirstOrDefault(v => isMain ? v.SimpleName == "main" : v.SimpleName == "error")?.Id.ToString(),
                IsMultiPath = false,
                Paths = new List<string>() { resAbsolutePath },
                StructType = StructType.Empty
            };
            // MaxVersions is filled only when the path exists. A folder path takes its extension
            // from the first tag read from the database file, or null when there are no tags.
            if (File.Exists(resAbsolutePath))
            {
                PathInfo pathInfo = new PathInfo(resAbsolutePath, Path.GetExtension(resAbsolutePath));
                rendererPath.MaxVersions = pathInfo.MaxVersion;
            }
            else if (Directory.Exists(resAbsolutePath))
            {
                var tagName = LocalUtilsService.GetTagsFromDbFile(type, new string[] { resAbsolutePath });
                PathInfo pathInfo = new PathInfo(resAbsolutePath, Path.GetExtension(tagName.FirstOrDefault()));
                rendererPath.MaxVersions = pathInfo.MaxVersion;
            }
            List<RendererPath> rendererPaths = new List<RendererPath>();
            rendererPaths.Add(rendererPath);
            return rendererPaths;
        }

        /// <summary>
        /// Builds renderer paths for a folder resource, starting from ResPath rather than
        /// ResRelativePath. RendererFlag 0 yields only the main path, 1 only the second path, and 2
        /// both; any other value yields an empty list.
        /// </summary>
        private List<RendererPath> GetFolderRendererPaths(DataType type, ThingInfo thingInfo, List<RendererTypeInfo> rendererTypeInfos)
        {
            string resAbsolutePath = thingInfo.ResPath;
            // Enterprise data uses the "GroupId" renderer for the second path; other data uses
            // "error".
            var idName = type == DataType.Enterprise ? "GroupId" : "error";
            List<RendererPath> listRP = new List<RendererPath>();
            List<string> lstCompressPath = new List<string>();
            //获取压缩路径列表
            if (Directory.Exists(resAbsolutePath))
            {
                // The .ftp files anywhere under the folder are the compressed packages. The
                // recorded VR and CR compress paths are matched against this list.
                lstCompressPath.AddRange(Directory.GetFiles(resAbsolutePath, "*.ftp", SearchOption.AllDirectories));
            }
            RendererPath rendererPath1 = new RendererPath()
            {
                Number = 1,
                RendererId = rendererTypeInfos.FirstOrDefault(v => v.SimpleName == "main")?.Id.ToString(),
                IsMultiPath = thingInfo.ResDetailInfo.MultiPathFlag == 1 || thingInfo.ResDetailInfo.MultiPathFlag == 3,
            };
            if (lstCompressPath.Contains(thingInfo.ResDetailInfo.VrCompressPath))
            {
                rendererPath1.CompressExt = Path.GetExtension(thingInfo.ResDetailInfo.VrCompressPath);
                // More packages than images plus one marks the folder as also holding compress
                // packages. For example, 4 packages and 2 images give 4 > 3, so
                // FolderAndCompressPackage; 3 packages would give Folder.
                rendererPath1.StructType = lstCompressPath.Count > thingInfo.ImageList.Count + 1 ? StructType.FolderAndCompressPackage : StructType.Folder;
            }
            else
            {
                rendererPath1.StructType = StructType.Folder;
            }
            RendererPath rendererPath2 = new RendererPath()
            {
                Number = 2,
                RendererId = rendererTypeInfos.FirstOrDefault(v => v.SimpleName == idName)?.Id.ToString(),
                IsMultiPath = thingInfo.ResDetailInfo.MultiPathFlag == 2 || thingInfo.ResDetailInfo.MultiPathFlag == 3,
            };
            if (lstCompressPath.Contains(thingInfo.ResDetailInfo.CrCompressPath))
            {
                rendererPath2.CompressExt = Path.GetExtension(thingInfo.ResDetailInfo.CrCompressPath);
                rendererPath2.StructType = lstCompressPath.Count > thingInfo.ImageList.Count + 1 ? StructType.FolderAndCompressPackage : StructType.Folder;
            }
            else
            {
                rendererPath2.StructType = StructType.Folder;
            }
            if (thingInfo.ResDetailInfo.RendererFlag == 0)
            {
                listRP.Add(rendererPath1);
            }
            else if (thingInfo.ResDetailInfo.RendererFlag == 1)
            {
                listRP.Add(rendererPath2);
            }
            else if (thingInfo.ResDetailInfo.RendererFlag == 2)
            {
                listRP.Add(rendererPath1);
                listRP.Add(rendererPath2);
            }
            foreach (var rp in listRP)
            {
                // Reference equality tells the first path from the second. It picks the subfolder
                // name used when both renderers are present.
                string idv = (rp == rendererPath1 ? "main" : idName);
                if (rp.StructType == StructType.Folder || rp.StructType == StructType.FolderAndCompressPackage)
                {
                    // With RendererFlag 2 each renderer has its own subfolder, named "main" or
                    // idName; otherwise the root folder is used directly.
                    string resPath = thingInfo.ResDetailInfo.RendererFlag == 2 ? Path.Combine(resAbsolutePath, idv) : resAbsolutePath;
                    if (Directory.Exists(resPath))
                    {
                        if (rp.IsMultiPath)
                        {
                            List<string> lstVersions = new List<string>();
                            // In multi-path mode each top-level directory whose name ends in .ftp
                            // is one version path. Their max versions are joined with commas in
                            // directory order.
                            var dirs = Directory.GetDirectories(resPath, "*.ftp", SearchOption.TopDirectoryOnly);
                            foreach (var item in dirs)
                            {
                                var tagNames = LocalUtilsService.GetTagsFromDbFile(type, new string[] { item });
                                PathInfo pathInfo = new PathInfo(item, Path.GetExtension(tagNames.FirstOrDefault()));
                                lstVersions.Add(pathInfo.MaxVersion);
                            }
                            rp.MaxVersions = string.Join(",", lstVersions);
                        }
                        else
                        {
                            var tagName = LocalUtilsService.GetTagsFromDbFile(type, new string[] { resPath });
                            PathInfo pathInfo = new PathInfo(resPath, Path.GetExtension(tagName.FirstOrDefault()));
                            rp.MaxVersions = pathInfo.MaxVersion;
                        }
                    }
                }
            }
            return listRP;
        }

        #region 迁移老数据

        /// <summary>
        /// 迁移老数据：按资源的文件或文件夹补全渲染器信息，推送并更新数据库
        /// </summary>
        private async Task ConvertOldResAsync(List<ThingInfo> oldResList)
        {
            // The flag file is held open for the whole run, so IsOldDataConverting sees it in use.
            // When it cannot be opened the run goes on without it.
            FileStream flag = null;
            try
            {
                // FileShare.None keeps other opens of the flag file failing, so IsFileInUse sees a
                // migration in progress. If opening fails, flag stays null and the using block
                // still runs, so conversion goes on without the marker.
                flag = new FileStream(ConvertFlagPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (System.Exception ex)
            {
                GlobalInfo.Log.Error(ex);
            }
            using (flag)
            {
                // Renderer type lists are fetched once per DataType and reused for later records
                // of that type.
                var rendererTypeInfos = new Dictionary<DataType, List<RendererTypeInfo>>();
                for (int i = 0; i < oldResList.Count; i++)
                {
                    var item = oldResList[i];
                    var resDetailInfo = item.ResDetailInfo;
                    try
                    {
                        var dataType = (DataType)resDetailInfo.ResType;
                        if (!rendererTypeInfos.ContainsKey(dataType)) rendererTypeInfos[dataType] = GlobalCache.GetRendererTypeList(dataType, true);
                        // A record whose ResRelativePath is an existing file takes the single-file
                        // builder; anything else, including a missing path, takes the folder
                        // builder.
                        var rendererPaths = File.Exists(resDetailInfo.ResRelativePath)
                            ? GetFileRendererPaths(dataType, item, rendererTypeInfos[dataType])
                            : GetFolderRendererPaths(dataType, item, rendererTypeInfos[dataType]);
                        resDetailInfo.RendererList = JsonHelper.JsonSerializer(rendererPaths);

                        var imgs = item.ImageList.Select(t => new ImageInfo(t.ImageRelativePath) { IsCover = t.IsCover == 1 }).ToList();
                        // When the push fails, or ModifyRes reports any entries, RendererList is
                        // reset to null so the in-memory record still counts as old data, and the
                        // path is logged.
                        if (!await SyncResUtil.PushResInfo(item.IsRelated, resDetailInfo, imgs, resDetailInfo.ResRelativePath, false))
                        {
                            resDetailInfo.RendererList = null;
                            WriteErrorLog(resDetailInfo.ResRelativePath);
                            continue;
                        }
                        if ((await MyAddDbUtil.ModifyRes(item)).Any())
                        {
                            resDetailInfo.RendererList = null;
                            WriteErrorLog(resDetailInfo.ResRelativePath);
                            continue;
                        }
                        // SuccessCount is raised only after both the push and the database update
                        // have succeeded.
                        SuccessCount++;
                    }
                    catch (System.Exception ex)
                    {
                        // An exception skips only the current record. The loop goes on with the
                        // next one.
                        WriteErrorLog(resDetailInfo?.ResRelativePath, ex);
                    }
                    finally
                    {
                        // Runs in finally, so the bar moves forward even after continue or an
                        // exception. Integer division: with 3 records the values are 33, 66 and
                        // 100.
                        ProgressBarValue = (i + 1) * 100 / oldResList.Count;
                    }
                }
            }
            // One success is enough to clear ExistOldDataCount and set the session flag, so Show
            // will not prompt again in this session even if some records failed.
            if (SuccessCount > 0)
            {
                GlobalCache.ExistOldDataCount = 0;
                GlobalCache.SetCache(CacheKey, true.ToString());
            }
            // Set whether or not any record succeeded; Show returns this value once the dialog
            // closes.
            IsFinishConvert = true;
        }

        /// <summary>
        /// 备份数据库文件
        /// </summary>
        private void BackupDbFile(string dbFilePath)
        {
            try
            {
                // A path with no directory part becomes an empty string, so the backup folder is
                // made relative to the working directory.
                string dbDir = Path.GetDirectoryName(dbFilePath) ?? "";
                string backupDir = KuCommonLibrary.CommonHelper.CreateFolder(Path.Combine(dbDir, GetResourceString(23414)));
                string backupFile = Path.Combine(backupDir, GetResourceString(23446));
                // An existing backup file is never overwritten, so only the first backup in that
                // folder is kept, and the log entry and folder copy below are skipped.
                if (File.Exists(backupFile))
                {
                    return;
                }
                if (!NasUtil.CopyFile(dbFilePath, backupFile, true))
                {
                    return;
                }
                // The formatted time is stripped of characters that are invalid in file names
                // before it is written into the backup log entry.
                string time = string.Format(GetResourceString(23470), DateTime.Now);
                string fileName = string.Concat(time.Split(Path.GetInvalidFileNameChars()));
                string log = string.Concat(GetResourceString(23520), time, GetResourceString(23536), fileName);
                File.AppendAllText(Path.Combine(backupDir, GetResourceString(23568)), log, Encoding.UTF8);
                string imageDir = Path.Combine(dbDir, GetResourceString(23602));
                // Enterprise mode copies a folder under the global data path instead of the one
                // next to the database file; a missing folder ends the backup with only the
                // database copied.
                if (GlobalCache.IsEnterprise)
                {
                    imageDir = Path.Combine(GlobalInfo.DataPath, GetResourceString(23620));
                }
                if (!Directory.Exists(imageDir))
                {
                    return;
                }
                NasUtil.CopyFolder(imageDir, backupDir, true);
            }
            catch (System.Exception e)
            {
                // Errors are only logged, so a failed backup does not make BackupAndVerifyDbAsync
                // return false.
                GlobalInfo.Log.Error(e);
            }
        }
        #endregion

        /// <summary>
        /// 写入错误日志
        /// </summary>
        private void WriteErrorLog(string message, System.Exception exception = null)
        {
            try
            {
                // The base directory is created first so that the append can create the log file
                // inside it.
                KuCommonLibrary.CommonHelper.CreateFolder(BaseDir);
                List<string> lines = new List<string>();
                // Each entry is a timestamped line with the message, then the exception text when
                // there is one, then a closing line from the resources. All of it is appended as
                // UTF-8.
                lines.Add(string.Format(GetResourceString(23636), DateTime.Now, message));
                if (exception != null)
                {
                    lines.Add(exception.ToString());
                }
                lines.Add(GetResourceString(23698));
                File.AppendAllLines(ErrorLogPath, lines, Encoding.UTF8);
            }
            catch (System.Exception e)
            {
                GlobalInfo.Log.Error(e);
            }
        }

        /// <summary>
        /// 写入迁移记录
        /// </summary>
        private void WriteRecord(string sourcePath, string targetPath)
        {
            try
            {
                KuCommonLibrary.CommonHelper.CreateFolder(BaseDir);
                List<string> lines = new List<string>();
                // Appends one formatted line with the time, source and target to the record file
                // that ClearRecords later prunes.
                lines.Add(string.Format(GetResourceString(23792), DateTime.Now, sourcePath, targetPath));
                File.AppendAllLines(RecordFilePath, lines, Encoding.UTF8);
            }
            catch (System.Exception e)
            {
                GlobalInfo.Log.Error(e);
            }
        }

        /// <summary>
        /// 清理迁移记录
        /// </summary>
        private static void ClearRecords()
        {
            try
            {
                // Lines are split on ';'. Only lines with exactly three fields, whose second field
                // is an existing directory different from the third field, are kept.
                string[] ee = File.ReadAllLines(RecordFilePath, Encoding.UTF8);
                List<string> lst = new List<string>();
                foreach (var e in ee)
                {
                    var texts = e.Split(new[] { ";" }, StringSplitOptions.None);
                    if (texts.Length == 3)
                    {
                        string path = texts[1];
                        string id = texts[2];
                        if (Directory.Exists(path) && !path.Equals(id))
                        {
                            lst.Add(e);
                        }
                    }
                }
                // The file is rewritten with the kept lines, or deleted when none remain, so Show
                // finds no record file next time.
                if (lst.Any())
                {
                    File.WriteAllLines(RecordFilePath, lst, Encoding.UTF8);
                }
                else
                {
                    File.Delete(RecordFilePath);
                }
            }
            catch (System.Exception ex)
            {
                GlobalInfo.Log.Error(ex);
            }
        }

        /// <summary>
        /// 是否正在迁移老数据
        /// </summary>
        public static bool IsOldDataConverting(bool isShowTip = true)
        {
            // Outside enterprise mode this always reports false without touching the flag file.
            if (!GlobalCache.IsEnterprise)
            {
                return false;
            }
            bool isConverting = IsFileInUse(ConvertFlagPath);
            // Uses the non-short-circuit &, which gives the same result here because both operands
            // are plain bools. The message box appears only when a run is detected and the caller
            // asked for it.
            if (isConverting & isShowTip)
            {
                MessageBox.Show(WindowUtil.GetMainWindow(), GetResourceString(23888), null);
            }
            return isConverting;
        }

        /// <summary>
        /// 文件是否被其他进程占用；不存在的文件不算占用
        /// </summary>
        private static bool IsFileInUse(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }
            try
            {
                // Opening with FileShare.None succeeds only when no other handle is open. An
                // IOException means someone holds the file, so it counts as in use.
                using (new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// 联系客服
        /// </summary>
        public void ContactCustomerService()
        {
            // Hands a fixed menu command string to the global service to open customer service.
            GlobalInfo.Service.Invoke("【MENU】CUSTOMER_SERVICE");
        }
    }
}
