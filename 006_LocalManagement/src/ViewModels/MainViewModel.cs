/*
 * Hosts one resource library screen for a single DataType and publishes that library's operations
 * as named services on the shared GlobalInfo.Service registry. The constructor fixes the data
 * type, AppType and caption. LoadData builds the AppViewModel, registers the services and
 * subscribes to the RefreshData event. The first view load attaches the shortcut key handler.
 * Closing reverses these steps, but the services shared across screens are only removed once no
 * more than one AppViewModel remains in GlobalCache. GetUrl is the heaviest handler: it turns a
 * JSON description into a saved LocalRes and pushes it in the background.
 */
using LocalManagement.Utils;
using PelneZa;
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LocalManagement.Utils.DataBase;
using LocalManagement.Models.Api;
using System.IO;
using LocalManagement.ViewModels.MyAdd;
using LocalManagement.Models;
using LocalManagement.Apis.MyAdd;
using LocalManagement.ViewModels.MyAdd.Single;
using LocalManagement.Enums;
using Caliburn.Micro;

namespace LocalManagement.ViewModels
{
    [LiuYunKuMetadata("LocalManagement")]
    public partial class MainViewModel : ScreenEx, IApp
    {
        /// <summary>
        /// Fixed at construction; it picks the caption, the AppType offset, and the data type that
        /// services and child view models work on.
        /// </summary>
        private readonly DataType dataType;
        private AppType appType;
        private readonly NewShortcutKeyUtil shortcutKey;
        private System.Windows.Controls.UserControl view;
        /// <summary>
        /// Null when the DataType constructor is used; set only through the SearchResInfo
        /// constructor.
        /// </summary>
        private readonly SearchResInfo searchInfo;
        private AppViewModel appViewModel;

        public MainViewModel(DataType dataType)
        {
            this.dataType = dataType;
            // AppType is the numeric DataType value shifted by 100, so a DataType whose value is 2
            // gives AppType 102.
            this.AppType = (AppType)dataType + 100;
            if (dataType == DataType.Resource)
            {
                this.DisplayName = "Res";
            }
            else if (dataType == DataType.BodyTexture)
            {
                this.DisplayName = "BodyTexture";
            }
            else
            {
                this.DisplayName = "资源类型:" + dataType.ToString();
            }
            this.shortcutKey = new NewShortcutKeyUtil();
        }
        /// <summary>
        /// The search's res_type selects the data type, so a null searchInfo throws
        /// NullReferenceException before the body runs.
        /// </summary>
        public MainViewModel(SearchResInfo searchInfo) : this(searchInfo.res_type)
        {
            this.searchInfo = searchInfo;
        }
        public DataType CurrentDataType
        {
            get
            {
                return this.dataType;
            }
        }
        public AppType AppType
        {
            get { return this.appType; }
            set
            {
                this.appType = value;
            }
        }

        public NewShortcutKeyUtil ShortcutKey
        {
            get
            {
                return this.shortcutKey;
            }
        }
        public System.Windows.Controls.UserControl View
        {
            get { return this.view; }
            set
            {
                this.view = value;
            }
        }
        public SearchResInfo SearchResInfo => this.searchInfo;
        public AppViewModel AppViewModel
        {
            get { return this.appViewModel; }
            set
            {
                // Set is used instead of a plain assignment so that bindings see a replaced
                // AppViewModel.
                this.Set(ref appViewModel, value);
            }
        }

        /// <summary>
        /// 新版界面（V2）的根，由 V2 部分创建（见 ViewModels/V2/GlobalCache.V2.cs）
        /// </summary>
        partial void CreateRootViewModel();

        public override void LoadData()
        {
            base.LoadData();

            // The AppViewModel is created before the services are registered and the refresh event
            // is subscribed, so RefreshData and the services find a model once they can be called.
            this.AppViewModel = new AppViewModel(this.CurrentDataType, true, this.SearchResInfo);
            this.CreateRootViewModel();

            this.InitService();

            EventUtil.AddEvent(EventKey.RefreshData, this.RefreshData);
        }

        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);
            // Later view loads are ignored, which keeps the KeyDown handler from being attached
            // more than once.
            if (!isFirstLoadView) return;
            this.View = (System.Windows.Controls.UserControl)view;
            this.View.KeyDown += this.ShortcutKey.LocalManagement_KeyDown;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (close)
            {
                // Called with false, mirroring the registration made in LoadData.
                EventUtil.AddEvent(EventKey.RefreshData, this.RefreshData, false);
                this.UnInitService();
                // Assumes the view was loaded, since View is only assigned in OnViewLoadedEx.
                this.View.KeyDown -= this.ShortcutKey.LocalManagement_KeyDown;
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public override void ActivateViewRefreshData(SearchResInfo searchInfo)
        {
            // Nothing is reloaded when the search carries neither an include nor an exclude name.
            if (string.IsNullOrEmpty(searchInfo.IncludeName) && string.IsNullOrEmpty(searchInfo.ExcludeName)) return;
            // Dispatcher.Invoke runs the reload synchronously on the UI thread, because the list
            // view model is bound to the view.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                this.AppViewModel.MyAddListViewModel.LoadViewData(true, searchInfo.IncludeName, searchInfo.ExcludeName, 0);
            });
        }

        private void RefreshData()
        {
            // The null check covers a RefreshData event that arrives before LoadData has created
            // the AppViewModel.
            this.AppViewModel?.RefreshData();
        }

        private void InitService()
        {
            //分类相关-----

            GlobalInfo.Service.Register(new PelneZa.Service("MyAdd.GetAllClassify", (o) =>
            {
                // The payload is unboxed straight to int, so it must carry the numeric type id and
                // not a value of another type.
                var type = (int)o;
                var newClassifyList = this.GetNewClassifyList((DataType)type);

                return new Result(true, newClassifyList);
            }));
            //--------------

            GlobalInfo.Service.Register(new PelneZa.Service(ResourceStrings.ResourceLookup.GetResource(15814), this.GetDbPath));

            GlobalInfo.Service.Register(new PelneZa.Service(ResourceStrings.ResourceLookup.GetResource(15876), (info) =>
            {
                // The registered lambda passes the payload as a string; a non-string payload
                // becomes null, and GetUrl then fails and returns a failed Result.
                return GetUrl(info as string);
            }));
            // The same tool import under a plain name, for the shell's tool receiver, which can't name the hidden one.
            GlobalInfo.Service.Register(new PelneZa.Service("MyAdd.SaveInfoToDb", (info) => GetUrl(info as string)));

            GlobalInfo.Service.Register(new PelneZa.Service(ResourceStrings.ResourceLookup.GetResource(15926), TestEvent1));

            GlobalInfo.Service.Register(new PelneZa.Service(ResourceStrings.ResourceLookup.GetResource(15988), TestEvent2));

            string addClassify = "MyAdd.AddClassify";
            GlobalInfo.Service.Register(new PelneZa.Service(addClassify, (o) =>
            {
                var obj = CoreUtil.GetProperty<DataType>(o, "DataType", 0);
                var name = CoreUtil.GetProperty<string>(o, "Name", null);
                // Level is passed on as the parent id only when it is positive; zero or a missing
                // Level gives a top-level classification with a null parent.
                int? pid = null;
                var level = CoreUtil.GetProperty<int>(o, "Level", 0);
                if (level > 0)
                {
                    pid = level;
                }
                var result = MyAddApi.GetMyAddApi().AddClassify((int)obj, name, pid);
                if (result.IsOk)
                {
                    // On success the caller receives the new class_id; on failure it receives -1
                    // with IsOk false.
                    return new Result(true, result.data.class_id);
                }
                return new Result(false, -1);
            }));

            //二级页面
            GlobalInfo.Service.Register(new PelneZa.Service(string.Format(ResourceStrings.ResourceLookup.GetResource(16120), this.CurrentDataType), (e) =>
            {
                return new Result(true, new DetailViewModel(e as ThingInfo));
            }));

            GlobalInfo.Service.Register(new PelneZa.Service(ResourceStrings.ResourceLookup.GetResource(16196), FullSearchToPush));

            GlobalInfo.Service.Register(new PelneZa.Service(ResourceStrings.ResourceLookup.GetResource(16258), OpenMainView));

            //资源库----
            //获取所有资源
            GlobalInfo.Service.Register(new PelneZa.Service("MyAdd.GetAllResList", (o) =>
            {
                var dataType = CoreUtil.GetProperty<DataType>(o, "DataType", 0);
                // Blocks on the asynchronous database read with .Result, so the caller waits until
                // all local resources are loaded.
                var list = MyAddDbUtil.GetAllLocalRes(false, dataType).Result;

                var result = new Result();
                result.IsOk = true;
                // Only the ids are returned, and each ResDetailInfo must be a LocalResBase or the
                // cast throws InvalidCastException.
                result.Data = list.Select(t => ((LocalResBase)t.ResDetailInfo).Id).ToList();
                return result;
            }));
        }

        private void UnInitService()
        {
            GlobalInfo.Service.UnRegister(string.Format(ResourceStrings.ResourceLookup.GetResource(16120), this.CurrentDataType));
            // The remaining services are shared by every library screen, so they stay registered
            // while another AppViewModel is still open.
            if (GlobalCache.GetAppViewModel().Count > 1)
            {
                return;
            }
            GlobalInfo.Service.UnRegister("MyAdd.GetAllClassify");
            GlobalInfo.Service.UnRegister(ResourceStrings.ResourceLookup.GetResource(15814));
            GlobalInfo.Service.UnRegister(ResourceStrings.ResourceLookup.GetResource(15876));
            GlobalInfo.Service.UnRegister("MyAdd.SaveInfoToDb");
            GlobalInfo.Service.UnRegister(ResourceStrings.ResourceLookup.GetResource(15926));
            GlobalInfo.Service.UnRegister(ResourceStrings.ResourceLookup.GetResource(15988));
            GlobalInfo.Service.UnRegister("MyAdd.AddClassify");
            GlobalInfo.Service.UnRegister(ResourceStrings.ResourceLookup.GetResource(16196));
            GlobalInfo.Service.UnRegister(ResourceStrings.ResourceLookup.GetResource(16258));
        }

        private static Result GetUrl(object e)
        {
            try
            {
                // The payload is JSON for a SoldaLixResInfo; a malformed string throws and is
                // handled by the catch below.
                var info = PelneZa.JsonHelper.JsonDeserialize<SoldaLixResInfo>((string)e);

                var resPath = info.ResPath;
                var dataType = info.DataType;
                if (!PermissionUtil.IsCanOperate(dataType, default(PelneZa.Enums.OperateType), true))
                {
                    return new Result(false, null);
                }

                // The resource path is resolved through NasUtil; an empty result means nothing can
                // be imported, and the method returns a failed Result.
                var paths = NasUtil.Execute<List<string>>(() => KuCommonLibrary.PathUtil.GetResPaths(dataType, new string[] { resPath }));
                if (!paths.Any())
                {
                    return new Result(false, null);
                }

                var name = Path.GetFileName(resPath);
                var dirPath = "";
                var dbFilePath = "";
                IMyAddDb addDb;
                if (!GlobalCache.IsEnterprise)
                {
                    var dbUtil = new LocalManagement.Utils.DataBase.EnterpriseMyAddSqLiteDb(false);
                    // The database location depends on the drive letter, e.g. a resPath of
                    // "E:\lib\chair" gives driveName "E".
                    var driveName = resPath != null ? resPath.Substring(0, 1) : null;
                    dbFilePath = dbUtil.GetDbFilePath(driveName, true).Result;
                    dirPath = dbUtil.ResRelDir + ResourceStrings.ResourceLookup.GetResource(16478) + name;
                    addDb = dbUtil;
                }
                else
                {
                    // Enterprise members without upload rights get a centre tip and a failed
                    // Result before any database is opened.
                    if (GlobalCache.IsEnterpriseMember && !GlobalCache.UserInfo.CanUpload)
                    {
                        GlobalInfo.Tip.ShowCenterTip(ResourceStrings.ResourceLookup.GetResource(16430));
                        return new Result(false, null);
                    }
                    addDb = new LocalManagement.Utils.DataBase.EnterpriseMyAddDbUtil(true);
                }

                var rendererInfos = new List<LocalManagement.ViewModels.MyAdd.Single.RendererInfo>();

                var rendererTypes = GlobalCache.GetRendererTypeList(dataType, true);
                var isRendererSet = info.RendererId != 0;
                // A non-zero RendererId selects one renderer name and zero selects the other; if
                // neither is in the list, the first renderer type is used, which is null when the
                // list is empty.
                var rendererType = rendererTypes.FirstOrDefault(t => t.SimpleName == (isRendererSet
                    ? ResourceStrings.ResourceLookup.GetResource(4000)
                    : ResourceStrings.ResourceLookup.GetResource(3976)));
                if (rendererType == null)
                {
                    rendererType = rendererTypes.FirstOrDefault();
                }

                var ri = new LocalManagement.ViewModels.MyAdd.Single.RendererInfo(dataType, rendererTypes, rendererType, null);

                var paths1 = new List<PathInfo>();
                foreach (var item in paths)
                {
                    var pathId = "";
                    if (dataType == DataType.Resource)
                    {
                        // Only Resource items get an id, taken from the file name without
                        // extension, e.g. "D:\res\chair.max" gives "chair"; other types keep an
                        // empty id.
                        pathId = Path.GetFileNameWithoutExtension(item);
                    }
                    var path = new PathInfo(item, pathId);
                    paths1.Add(path);
                }

                ri.Paths.AddRange(paths1);
                rendererInfos.Add(ri);

                var rendererDic = SingleAddViewModel.GetRendererDic(rendererInfos, false);
                // Every renderer entry is stored with the Folder structure type before being
                // serialized into RendererList.
                rendererDic.Values.ForEachEx(t => t.StructType = LocalManagement.Enums.StructType.Folder);

                var localRes = new LocalRes(name, info.Name, dataType, info.ClassifyId, dirPath, null);
                localRes.RendererList = PelneZa.JsonHelper.JsonSerializer(rendererDic.Values);

                localRes.StyleId = info.StyleId.ToString();
                localRes.Remark = info.Remarks;

                // The single image from ImageUrl becomes the cover image of the saved resource.
                var images = new List<ImageInfo>
                {
                    new ImageInfo(info.ImageUrl)
                    {
                        IsCover = true,
                    }
                };

                // The save is awaited synchronously; an empty id means the record was not written,
                // so no push is started.
                var id = SingleAddViewModel.SaveToDb(addDb, dbFilePath, localRes, images, false, false).Result.Item1;
                if (string.IsNullOrEmpty(id))
                {
                    return new Result(false, null);
                }

                // The push runs in the background, so the Result returned below reports only the
                // local save; failures in this task are not seen by the surrounding catch.
                Task.Run(async () =>
                {
                    var isOk = await LocalManagement.Utils.SyncResUtil.PushResInfo(false, localRes, images, id, true);
                    if (!isOk)
                    {
                        return;
                    }
                    if (GlobalCache.IsEnterprise)
                    {
                        var text = GlobalCache.UserName + ResourceStrings.ResourceLookup.GetResource(33380) + name;
                        GlobalInfo.Log.Info(resPath + " " + text);
                    }
                    // After a successful push the screen of the matching data type, if one is
                    // open, reloads its data.
                    GlobalCache.GetAppViewModel(dataType)?.RefreshData();
                });

                return new Result(true, null);
            }
            catch (Exception e1)
            {
                GlobalInfo.Log.Error(ResourceStrings.ResourceLookup.GetResource(16484), e1);
            }
            // Reached only after an exception has been logged, because every path inside the try
            // returns.
            return new Result(false, null);
        }

        /// <summary>
        /// Being async void, exceptions from the property reads or Show are not returned to the
        /// service caller.
        /// </summary>
        private static async void TestEvent1(object info)
        {
            var dataType = CoreUtil.GetProperty<DataType>(info, "DataType", 0);
            var addPath = CoreUtil.GetProperty<string>(info, ResourceStrings.ResourceLookup.GetResource(42370), null);
            // The path is queued in FastPathList before the add screen opens, and IsFastBatchAdd
            // is left as it is.
            GlobalCache.FastPathList.Add(addPath);
            await AddMainViewModel.Show(dataType);
        }

        private static async void TestEvent2(object info)
        {
            var dataType = CoreUtil.GetProperty<DataType>(info, "DataType", 0);
            var addPath = CoreUtil.GetProperty<string>(info, ResourceStrings.ResourceLookup.GetResource(29034), null);
            // The batch flag is set before queuing the path and opening the add screen, which
            // separates this handler from TestEvent1.
            GlobalCache.IsFastBatchAdd = true;
            GlobalCache.FastPathList.Add(addPath);
            await AddMainViewModel.Show(dataType);
        }

        private List<object> GetNewClassifyList(DataType type)
        {
            var list = GlobalCache.GetClassifyList(type, false);
            var newClassifyList = new List<object>();
            // The list always starts with an unclassified entry whose class id is -1 and whose
            // parent is 0, even when no classifications exist.
            var t1 = Tuple.Create(type, -1, "未分类", 0);
            newClassifyList.Add(t1);
            foreach (var item in list)
            {
                // Only classifications whose type_id matches the requested type are copied, e.g.
                // for type 3 an entry with type_id 5 is skipped.
                if (item.type_id == (int)type)
                {
                    var t = Tuple.Create(type, item.class_id, item.class_name, item.class_pid);
                    newClassifyList.Add(t);
                }
            }
            return newClassifyList;
        }

        private Result GetDbPath()
        {
            var diskInfo = GlobalCache.CurrentDiskInfo;
            var filePath = "";
            if (GlobalCache.IsEnterprise)
            {
                // Enterprise users get a per-user file under the enterprise directory, formatted
                // with their UserId; CurrentDiskInfo is used only in the other branch.
                filePath = GlobalCache.EnterpriseDbDir + string.Format(ResourceStrings.ResourceLookup.GetResource(16410), GlobalCache.UserId);
            }
            else
            {
                // Other users get the same per-user file name under the current disk path and the
                // MyAdd database's relative resource directory.
                filePath = diskInfo.Path + ResourceStrings.ResourceLookup.GetResource(16424) + new MyAddDbUtil(false).Db.ResRelDir
                    + string.Format(ResourceStrings.ResourceLookup.GetResource(16410), GlobalCache.UserId);
            }
            var result = new Result(true, filePath);
            return result;
        }

        private static Result FullSearchToPush()
        {
            GlobalCache.FullSearchToPush();
            return new Result(true, null);
        }

        private static Result OpenMainView(object e)
        {
            // Opens a new library screen for the given search; the payload must be a
            // SearchResInfo, because a null one makes the MainViewModel constructor throw.
            GlobalInfo.Service.Invoke(ResourceStrings.ResourceLookup.GetResource(16566), new MainViewModel(e as SearchResInfo));
            return new Result(true, null);
        }
    }
}
