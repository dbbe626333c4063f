/*
 * Confirms and runs a batch import of the given BatchModel items, either copying their files into
 * storage (AddCopy) or recording them in place as related resources (AddRelate). A button action
 * calls CheckCanAddRes, then StartAddRes, which runs AddRes through NasUtil.ExecuteTask, clears
 * IsInRun and refreshes the app view model. AddRes chooses the database, checks free disk space,
 * then for each item builds a LocalRes from the form values inherited from the base class, saves
 * it, copies files in copy mode, pushes sync info and records the item's paths. GetRendererDic
 * groups each item's paths by renderer: automatic identification first, then name matching, then
 * the selected default. Show opens the dialog at a fixed size.
 */
#region using

using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Single;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

#endregion

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    public class BatchAddSureViewModel : TextViewModel
    {
        #region 构造函数

        /// <summary>
        /// Auto identification starts on. The list is kept by reference, so ShowStatusMsg,
        /// IsSuccessAdded and SuccessAddedMsg change the caller's own BatchModel objects.
        /// RendererItems stays empty until the view first loads.
        /// </summary>
        public BatchAddSureViewModel(DataType dataType, List<BatchModel> batchItems) : base(dataType)
        {
            IsAutoIdentifyRenderer = true;
            DisplayName = GlobalRes.M_批量处理窗口标题;

            this.batchItems = batchItems;
            RendererItems = new ObservableCollection<RendererTypeInfo>();
        }
        #endregion
        #region 属性

        private readonly List<BatchModel> batchItems;

        /// <summary>
        /// Set and cleared by StartAddRes. CheckCanAddRes refuses a new run while it is true.
        /// </summary>
        private bool IsInRun { get; set; }

        /// <summary>
        /// GetRendererDic reads the field directly to set each group's compress and decompress
        /// flags.
        /// </summary>
        private DecompressWay decompressWay;

        public DecompressWay DecompressWay
        {
            get => decompressWay;
            set
            {
                decompressWay = value;
            }
        }

        /// <summary>
        /// The argument goes through ToInt32 before the cast, so it must convert to one of the
        /// DecompressWay values.
        /// </summary>
        public void SelectDecompressWay(object obj)
        {
            DecompressWay = (DecompressWay)obj.ToInt32();
        }

        private bool isAutoIdentifyRenderer;
        public bool IsAutoIdentifyRenderer
        {
            get => isAutoIdentifyRenderer;
            set => this.Set(ref isAutoIdentifyRenderer, value, nameof(IsAutoIdentifyRenderer));
        }

        /// <summary>
        /// Only consulted when automatic identification found no renderer for a path.
        /// </summary>
        private bool isIdentifyRendererByName;
        public bool IsIdentifyRendererByName
        {
            get => isIdentifyRendererByName;
            set
            {
                this.Set(ref isIdentifyRendererByName, value, nameof(IsIdentifyRendererByName));
            }
        }

        private ObservableCollection<RendererTypeInfo> rendererItems;
        public ObservableCollection<RendererTypeInfo> RendererItems
        {
            get => rendererItems;
            set => this.Set(ref rendererItems, value);
        }

        private RendererTypeInfo selRenderer;
        public RendererTypeInfo SelRenderer
        {
            get => selRenderer;
            set
            {
                this.Set(ref selRenderer, value);
            }
        }

        private string identifyText;
        public string IdentifyText
        {
            get => identifyText;
            set
            {
                this.Set(ref identifyText, value);
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// Work past the base call runs only on the first load, so a reloaded view keeps the user's
        /// renderer choice.
        /// </summary>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);

            if (!isFirstLoadView)
                return;

            IsShowCopyMaps = DataType == DataType.本地资源 || DataType == DataType.他人的 || DataType == DataType.网络云库;
            RendererItems.Clear();
            // The first renderer becomes the default that GetRendererDic falls back to.
            // IdentifyText lists every SimpleName joined by "/", so two renderers A and B produce
            // "A/B" inside the format.
            RendererItems.AddRange(GlobalCache.GetRendererTypeList(this.DataType, true));
            SelRenderer = RendererItems.FirstOrDefault();

            IdentifyText = String.Format(GlobalRes.M_识别渲染器规则, string.Join("/", RendererItems.Select(t => t.SimpleName)));
        }

        /// <summary>
        /// StartAddRes is async void and is not awaited, so the dialog starts closing while the
        /// import keeps running. Progress then shows only through the shared batch items.
        /// </summary>
        public async void AddCopy()
        {
            if (await CheckCanAddRes(false))
            {
                StartAddRes(false);
                TryCloseAsync();
            }
        }

        public async void AddRelate()
        {
            if (await CheckCanAddRes(true))
            {
                StartAddRes(true);
                TryCloseAsync();
            }
        }

        /// <summary>
        /// Checks run in order: login, add permission, related mode in an enterprise account,
        /// related mode on the offline library, then an active run. Each failing check after the
        /// permission check shows its own message and returns false.
        /// </summary>
        private async Task<bool> CheckCanAddRes(bool isRelated)
        {
            if (!await GlobalCache.EnsureLogin())
            {
                return false;
            }

            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true))
            {
                return false;
            }

            if (GlobalCache.IsEnterprise & isRelated)
            {
                this.ShowMessage(GlobalRes.M_没有高级账号);
                return false;
            }

            if (isRelated && DataType == DataType.离线资源库)
            {
                this.ShowMessage(GlobalRes.离线不能操作入库);
                return false;
            }

            if (IsInRun)
            {
                this.ShowMessage(GlobalRes.M_异常);
                return false;
            }

            return true;
        }

        /// <summary>
        /// ExecuteTask yields a Task that is awaited again, so the code after it waits for AddRes
        /// itself to finish. Exceptions from AddRes are logged inside the lambda, so a failed
        /// import still reaches the reset and the refresh.
        /// </summary>
        public async void StartAddRes(bool isRelated)
        {
            IsInRun = true;

            var task = await NasUtil.ExecuteTask<Task>(async () =>
            {
                try
                {
                    await AddRes(isRelated);
                }
                catch (Exception e)
                {
                    e.AddErrorLog();
                }
            });
            await task;

            IsInRun = false;

            // Reloads the list of the app view model for this DataType, if one exists, so new
            // resources appear there.
            var app = GlobalCache.GetAppViewModel(DataType);
            if (app != null)
            {
                app.RefreshData();
            }
        }

        public async Task AddRes(bool isRelated)
        {
            var dbFilePath = "";
            // 3221225472 bytes is 3 × 1024³, that is 3 GiB of required free space.
            long minFreeSpace = 3221225472L;
            var isEnterprise = GlobalCache.IsEnterprise;
            var userId = GlobalCache.UserId.ToInt32();

            IMyAddDb db;
            // In enterprise mode with MySQL, a connection must already exist and the tables are
            // initialised first. AddNewFields gets null because no per-disk database file is used.
            if (GlobalCache.IsEnterprise)
            {
                if (GlobalCache.UseMySql)
                {
                    if (NasUtil.MySql == null)
                    {
                        this.ShowMessage(GlobalRes.M_数据库未连接);
                        return;
                    }

                    await GlobalCache.InitMySqlTable();
                }

                db = new EnterpriseMyAddDbUtil(false);
                await db.AddNewFields(null);
            }
            else
            {
                // In SQLite copy mode the current disk is checked once and sets dbFilePath.
                // Related mode leaves dbFilePath empty here and resolves it per item.
                db = new EnterpriseMyAddSqLiteDb(isRelated);
                if (!isRelated)
                {
                    var disk = GlobalCache.CurrentDiskInfo;
                    if (disk.FreeSpace < minFreeSpace)
                    {
                        this.ShowMessage(GlobalRes.M_磁盘 + disk.Path + GlobalRes.M_剩余空间 + CoreUtil.GetFileSizeString(disk.FreeSpace) + GlobalRes.M_空间不足);
                        return;
                    }

                    dbFilePath = await db.GetDbFilePath(disk.Path, true);
                    await db.AddNewFields(dbFilePath);
                }
            }

            var batchDb = new BatchAddDbUtil();
            // The batch path database is verified once before the loop. Only items that finish
            // successfully write to it.
            await batchDb.VerifyDataBase();

            // Every item is marked as waiting first, so items not yet reached show their state.
            batchItems.ForEachEx(t => t.ShowStatusMsg(GlobalRes.P_等待, GlobalRes.P_等待自动, false));

            foreach (var batchItem in batchItems)
            {
                try
                {
                    // Items that already succeeded are skipped only when IsSkipRepeat is set.
                    // Otherwise they are imported again under a new id.
                    if (batchItem.IsSuccessAdded && batchItem.IsSkipRepeat)
                    {
                        batchItem.ShowStatusMsg(GlobalRes.P_等待, GlobalRes.M_已添加跳过, false);
                        continue;
                    }

                    batchItem.ShowStatusMsg(GlobalRes.P_等待, GlobalRes.M_正在入库, false);

                    var resId = Guid.NewGuid().ToString(GlobalRes.P_GuidFormat);
                    // Each item gets a fresh id, and its relative folder is db.ResRelDir, the
                    // separator, then that id.
                    var resRelDir = db.ResRelDir + GlobalRes.P_目录分隔符 + resId;

                    if (!GlobalCache.IsEnterprise)
                    {
                        if (isRelated)
                        {
                            // The drive is the first character of the first path, so "D:\Lib\x"
                            // gives "D". Each related item can therefore land in a different
                            // drive's database.
                            var drive = batchItem.Paths.FirstOrDefault()?.Substring(0, 1);
                            dbFilePath = await db.GetDbFilePath(drive, true);
                            await db.AddNewFields(dbFilePath);
                        }
                        else
                        {
                            // Disks are matched by the first character of dbFilePath. When that
                            // disk is low, the item moves to the current default disk. It is
                            // skipped with a message if the default is the same disk or also low.
                            // Because dbFilePath is reassigned, later items continue on the new
                            // disk.
                            var disk = DiskInfo.GetDiskInfo(false).First(t => t.Path == dbFilePath.Substring(0, 1));
                            if (disk.FreeSpace < minFreeSpace)
                            {
                                var defaultDisk = GlobalCache.CurrentDiskInfo;
                                if (defaultDisk.FreeSpace < minFreeSpace || disk.Path == defaultDisk.Path)
                                {
                                    this.ShowMessage(GlobalRes.M_磁盘 + disk.Path + GlobalRes.M_剩余空间 + CoreUtil.GetFileSizeString(disk.FreeSpace) + GlobalRes.M_空间不足);
                                    batchItem.ShowStatusMsg(GlobalRes.P_等待, GlobalRes.P_磁盘 + disk.Path + GlobalRes.P_空间不足, false);
                                    continue;
                                }

                                dbFilePath = await db.GetDbFilePath(defaultDisk.Path, true);
                                await db.AddNewFields(dbFilePath);
                            }
                        }
                    }

                    var rendererDic = GetRendererDic(DataType, batchItem.Paths, isRelated);
                    var name = batchItem.Name ?? "";
                    // Classify, tags, stars, style and remark come from the shared form, so every
                    // item in the batch gets the same values.
                    var classifyId = SelClassify.Id.GetNotNull();

                    var localRes = new LocalRes(resId, name, DataType, classifyId, resRelDir, null);
                    localRes.RendererList = JsonHelper.JsonSerializer(rendererDic.Values);
                    localRes.TagNameList = TagNode.MergeTagName(Tags.Select(t => t.Name));
                    localRes.Stars = Stars;
                    localRes.StyleId = SelStyle.Id.ToString();
                    localRes.Remark = ResRemark ?? "";

                    var imgList = new List<ImageInfo>(batchItem.Images.Select(t => new ImageInfo(t)));
                    // The first image, if any, is marked as the cover.
                    var cover = imgList.FirstOrDefault();
                    if (cover != null)
                    {
                        cover.IsCover = true;
                    }

                    var saveResult = await SingleAddViewModel.SaveToDb(db, dbFilePath, localRes, imgList, true, false);
                    var resDir = saveResult.Item1;
                    // Item1 of the save result is the resource directory. An empty value counts as
                    // a failed save and skips the item.
                    if (string.IsNullOrEmpty(resDir))
                    {
                        batchItem.ShowStatusMsg(GlobalRes.P_失败, GlobalRes.M_数据库数据补全失败, false);
                        continue;
                    }

                    if (!isRelated)
                    {
                        // CopyFiles can change the renderer entries. Their serialized form is
                        // compared with the stored one, and the record is saved again only when it
                        // differs.
                        SingleAddViewModel.CopyFiles(rendererDic, true, resDir, resId, DataType, CopyMapsType, TextureLibPath);

                        var rendererList = JsonHelper.JsonSerializer(rendererDic.Values);
                        if (localRes.RendererList != rendererList)
                        {
                            localRes.RendererList = rendererList;
                            await SingleAddViewModel.SaveToDb(db, dbFilePath, localRes, imgList, false, true);
                        }
                    }

                    // A failed push marks the item failed. Nothing here removes the record already
                    // saved.
                    if (!await SyncResUtil.PushResInfo(isRelated, localRes, imgList, resDir, true))
                    {
                        batchItem.ShowStatusMsg(GlobalRes.P_失败, GlobalRes.M_同步资源信息失败, false);
                        continue;
                    }

                    batchItem.ShowStatusMsg(GlobalRes.P_等待, (isRelated ? GlobalRes.P_添加单体4K2K : GlobalRes.P_入库) + GlobalRes.P_成功, false);
                    batchItem.IsSuccessAdded = true;
                    batchItem.SuccessAddedMsg = isRelated ? GlobalRes.M_已添加单体4K2K : GlobalRes.M_已入库;
                    // SuccessAction lets the caller react to each item as soon as it succeeds.
                    batchItem.SuccessAction?.Invoke();

                    // The item's paths are stored with the user, the enterprise and related flags
                    // as 0/1, the new id and the numeric DataType.
                    var pi = new LocalBatchAddPath(batchItem.Paths);
                    #region 数据
                    pi.UserId = userId;
                    pi.IsEnterprise = isEnterprise ? 1 : 0;
                    pi.IsRelated = isRelated ? 1 : 0;
                    pi.LocalResId = resId;
                    pi.DataType = (int)DataType;
                    #endregion

                    await batchDb.AddPath(pi);
                }
                catch (Exception e)
                {
                    // Errors are confined to one item: it is logged and marked failed, and the
                    // loop goes on to the next item.
                    e.AddErrorLog();
                    batchItem.ShowStatusMsg(GlobalRes.P_失败, GlobalRes.M_入库异常, false);
                }
            }
        }

        /// <summary>
        /// Builds a renderer list for one item's paths. In auto mode, a file counts only when its
        /// parent folder name is one of SubDirNames, and its name becomes the renderer hint. For a
        /// folder, the name of its first thumbnail is used instead. Paths are collected under their
        /// renderer in s3, and each group becomes one RendererInfo.
        /// </summary>
        public Dictionary<RendererInfo, RendererPath> GetRendererDic(DataType dataType, List<string> paths, bool isRelated)
        {
            var mlDirs = Get.SubDirNames(dataType);
            var s3 = new Dictionary<RendererTypeInfo, List<PathInfo>>();
            foreach (var path in paths)
            {
                RendererTypeInfo render = null;
                PathInfo pathInfo = null;
                if (IsAutoIdentifyRenderer)
                {
                    if (File.Exists(path))
                    {
                        if (mlDirs.Contains(Path.GetFileName(Path.GetDirectoryName(path))))
                        {
                            var r = Path.GetFileNameWithoutExtension(path);
                            pathInfo = new PathInfo(path, r);

                            render = RendererItems.FirstOrDefault(t => t.Value == pathInfo.MaxRenderer);
                        }
                    }
                    else if (Directory.Exists(path))
                    {
                        var limages = Get.GetThumbPaths(dataType, new[] { path });
                        if (limages.Any())
                        {
                            var r = Path.GetFileNameWithoutExtension(limages.First());
                            pathInfo = new PathInfo(path, r);

                            render = RendererItems.FirstOrDefault(t => t.Value == pathInfo.MaxRenderer);
                        }
                    }
                }

                if (render == null && IsIdentifyRendererByName)
                {
                    // Matching is case-insensitive on Value or SimpleName, and the first renderer
                    // in list order wins. For example, a renderer with SimpleName "abc" matches
                    // "D:\Lib\Chair_ABC".
                    foreach (var renderer in RendererItems)
                    {
                        var lowerPath = path.ToLower();
                        if (lowerPath.Contains(renderer.Value.ToLower()) || lowerPath.Contains(renderer.SimpleName.ToLower()))
                        {
                            pathInfo = new PathInfo(path);
                            render = renderer;
                            break;
                        }
                    }
                }

                // Falls back to SelRenderer. If that is null too, the path is left out of the
                // result.
                if (render == null)
                {
                    var r = Path.GetFileNameWithoutExtension(path);
                    pathInfo = new PathInfo(path, r);
                    render = SelRenderer;
                }

                if (render != null)
                    CoreUtil.DictionaryAddKey(s3, render, pathInfo);
            }

            List<RendererInfo> dicCollection = new List<RendererInfo>();

            foreach (var pair in s3)
            {
                var key = pair.Key;
                var value = pair.Value;
                RendererInfo RendererInfo = new RendererInfo(dataType, null, null, null);
                RendererInfo.SelRenderer = key;
                RendererInfo.Paths.AddRange(value);

                // Compress and decompress follow the chosen DecompressWay. The decompress option
                // is shown only when every path in the group is a compressed file. With 3 of 3
                // compressed it shows decompress; with 2 of 3 it shows compress.
                RendererInfo.IsCompress = decompressWay == DecompressWay.AutoCompress;
                RendererInfo.IsDecompress = decompressWay == DecompressWay.AutoDecompress;
                RendererInfo.IsShowDecompress = value.Count == FileDropUtil.GetCompressFiles(false, value.Select(t => t.Path).ToArray()).Count;
                RendererInfo.IsShowCompress = !RendererInfo.IsShowDecompress;

                dicCollection.Add(RendererInfo);
            }

            // The final mapping to RendererPath values is delegated to SingleAddViewModel.
            return SingleAddViewModel.GetRendererDic(dicCollection, isRelated);
        }

        /// <summary>
        /// Opens the view model as a modal dialog sized 560 by 660 with resizing turned off, and
        /// returns when the dialog closes.
        /// </summary>
        public static async Task Show(DataType dataType, List<BatchModel> data)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>
            {
                [GlobalRes.P_宽] = 560,
                [GlobalRes.P_高] = 660,
                [GlobalRes.P_CanResize] = System.Windows.ResizeMode.NoResize
            };

            await IoC.Get<IWindowManager>().ShowDialogAsync(new BatchAddSureViewModel(dataType, data), null, dic);
        }

        #endregion
    }
}
