/*
 * Drives the "my add" material list: each entry point clears Items, builds a fresh ListParamInfo
 * for the current DataType, fills it from search input, the filter panels or a data-source code,
 * and passes it to RequestListAsync. LoadData is the first call: it binds the search shortcut,
 * builds the right-click menu, loads with the app's current search keyword and image, and then
 * wires download events. ResListFilter reads every filter sub-view-model into the parameter, while
 * ResListSearchKeyword applies only the combined filter and then resets the UI. ApplyLocalResState
 * merges the online and local association dictionaries into one item's download state, and
 * ApplyHabitTipStatus copies display switches from habit settings onto items. DataType is read
 * live from appViewModel, so each parameter follows the type selected when it is built.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Filter;
using LocalManagement.Views;
using LocalManagement.Views.MyAdd;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 我的素材列表模型 
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        #region  对象
        
        /// <summary>
        /// 主窗口模型
        /// </summary>
        private readonly AppViewModel appViewModel;
        
        /// <summary>
        /// 视图
        /// </summary>
        private MyAddListView listView;
        
        /// <summary>
        /// 右键菜单模型
        /// </summary>
        private RightMenuViewModel rightMenuViewModel;
        
        /// <summary>
        /// 列表项集合
        /// </summary>
        private ObservableCollection<ThingInfo> items2;

        /// <summary>
        /// 列表请求参数
        /// </summary>
        private volatile ListParamInfo currentListParam;

        /// <summary>
        /// 任务栈
        /// </summary>
        private readonly TaskStack taskStack = new TaskStack();

        /// <summary>
        /// 在线素材与本地素材的关联数据
        /// </summary>
        private Tuple<Dictionary<string, string>, Dictionary<string, ThingInfo>> loadedData;

        /// <summary>
        /// 任务调度器
        /// </summary>
        private TaskScheduler taskScheduler;

        /// <summary>
        /// 当前数据类型 ThingAttr 属性值的类型
        /// </summary>
        private DataType DataType { get { return appViewModel.CurrentDataType; } }

        /// <summary>
        /// 右键菜单模型
        /// </summary>
        public RightMenuViewModel RightMenuViewModel
        {
            get { return rightMenuViewModel; }
            set { this.Set(ref rightMenuViewModel, value); }
        }

        /// <summary>
        /// 列表项集合
        /// </summary>
        public ObservableCollection<ThingInfo> Items
        {
            get { return items2; }
            set { this.Set(ref items2, value); }
        }
        
        #endregion


        #region  属性

        /// <summary>
        /// 列表面板的高度；
        /// 素材列表的高度，目的是让列表的高度正好 100% 的显示，不能出现截断和滚动条。
        /// </summary>
        private int itemPanelHeight;

        /// <summary>
        /// 列表面板的高度；
        /// 素材列表的高度，目的是让列表的高度正好 100% 的显示，不能出现截断和滚动条。
        /// </summary>
        public int ItemPanelHeight
        {
            get { return itemPanelHeight; }
            set { this.Set(ref itemPanelHeight, value); }
        }

        /// <summary>
        /// 是否没有数据
        /// </summary>
        private bool isNoData;

        /// <summary>
        /// 是否没有数据
        /// </summary>
        public bool IsNoData
        {
            get { return isNoData; }
            set { this.Set(ref isNoData, value); }
        }
        
        /// <summary>
        /// 是否调试中
        /// </summary>
        private bool isDebug;

        /// <summary>
        /// 是否调试中
        /// </summary>
        public bool IsDebug
        {
            get { return isDebug; }
            set { this.Set(ref isDebug, value); }
        }

        /// <summary>
        /// 是否隐藏左侧分类列表
        /// </summary>
        private bool isHideClassifyList;

        /// <summary>
        /// 是否隐藏左侧分类列表
        /// </summary>
        public bool IsHideClassifyList
        {
            get { return isHideClassifyList; }
            set { this.Set(ref isHideClassifyList, value); }
        }
        #endregion


        #region  构造
        
        /// <summary>
        /// 构造
        /// </summary>
        public MyAddListViewModel(AppViewModel rootVm)
        {
            appViewModel = rootVm;
            // Items is created here so bindings and ClearThingList have a non-null collection
            // before LoadData runs.
            Items = new ObservableCollection<ThingInfo>();
        }

        #endregion


        #region  快捷键监听

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            InternalGlobalRegKeys.BindShowSearchBox(this); //绑定快捷键，打开搜索框

            //设置调试状态
            IsDebug = GlobalCache.IsDebug;
            
            // The menu is rebuilt on each LoadData with the DataType current at that moment; the
            // third argument is passed as null.
            RightMenuViewModel = new RightMenuViewModel(DataType, this, null); //初始化右键菜单

            // If SearchResInfo is null, both keyword and searchImage become null and LoadViewData
            // skips both; isResetFilterValue false keeps filter values untouched on this load.
            string keyword = appViewModel.SearchResInfo?.keyword;
            string searchImage = appViewModel.SearchResInfo?.ImgUrl;
            LoadViewData(isResetFilterValue: false, keyword: keyword, searchImage: searchImage);

            // Download events are initialized after the first list request has been issued.
            InitOnlineResDownloadEvent(); //初始化在线素材下载事件
        }

        #region  键盘快捷键
        
        /// <summary>
        /// 视图加载完毕事件
        /// </summary>
        /// <param name="isFirstLoadView">是否是第一次加载视图</param>
        /// <param name="view">当前视图</param>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            // The base handler runs before the view is captured.
            base.OnViewLoadedEx(isFirstLoadView, view);

            //第一次加载时视图时，设置视图模型；切换其它模块返回此模块时，视图会初始化，但没重新构造视图模型
            if (isFirstLoadView)
            {
                // The cast assumes the loaded view is a MyAddListView; the key handler is attached
                // only on the first load, and this class never removes the subscription.
                listView = (MyAddListView) view; 
                listView.KeyDown += new NewShortcutKeyUtil().ImageList_KeyDown;
            }
        }

        #endregion
        
        #endregion


        #region  筛选数据

        /// <summary>
        /// 根据右侧筛选UI，加载视图数据
        /// </summary>
        /// <param name="isResetFilterValue">是否重置筛选条件的值，切换分类时重置；首次加载时设为false</param>
        /// <param name="keyword">搜索关键词</param>
        /// <param name="searchImage">以图搜图的图片地址</param>
        /// <param name="dataSource">数据来源</param>
        public void LoadViewData(bool isResetFilterValue = true, string keyword = null, string searchImage = null, int dataSource = 0)
        {
            #region  赋值筛选值

            // The parameter is always rebuilt below, so no values from an earlier request carry
            // over.
            ListParamInfo listParam = null;

            //重置筛选值
            if (isResetFilterValue)
            {
                // Runs only when isResetFilterValue is true; LoadData passes false, and the bool
                // overload passes its reCalcPage flag.
                ResetFilters(false, false, true); //重置筛选值
            }

            // The old items are cleared and the menu hidden before the request, so stale items,
            // and a menu that targets them, do not stay visible while new data loads.
            ClearThingList(Items); //清空列表项
            HideRightMenu(RightMenuViewModel); //隐藏右键菜单

            listParam = new ListParamInfo(DataType); //初始化筛选值

            //设置搜索关键词的值
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                // Blank or whitespace-only keywords are skipped, leaving the parameter's default
                // keyword.
                SetKeyword(listParam, keyword);
            }
            
            //设置以图搜图的值
            if (!string.IsNullOrWhiteSpace(searchImage))
            {
                SetSearchImage(listParam, searchImage);
            }
            
            //设置数据来源
            if (dataSource != 0)
            {
                // 0 means no source is set; any other value goes through as its decimal string,
                // for example 5 becomes "5".
                SetDataSource(listParam, dataSource.ToString());
            }

            #endregion

            #region  加载数据

            RequestListAsync(listParam); //获取列表项数据

            #endregion
        }

        /// <summary>
        /// 重新加载视图数据（从第一页开始），并记录触发的用户行为
        /// </summary>
        /// <param name="reCalcPage">是否重置筛选条件并从第一页开始</param>
        /// <param name="behaviorUid">触发加载的用户行为</param>
        public void LoadViewData(bool reCalcPage, BehaviorUid? behaviorUid = null)
        {
            // Only the reset flag is forwarded, so keyword, search image and data source fall back
            // to their defaults and any active search terms are dropped.
            LoadViewData(isResetFilterValue: reCalcPage);

            // The behaviour is recorded after the reload is requested, using the enum's
            // description as its id; a null behaviorUid skips recording.
            if (behaviorUid != null)
                BehaviorHelper.Record(EnumHelper.GetDescription(behaviorUid.Value));
        }

        /// <summary>
        /// 根据筛选项的值获取对应的列表项的值
        /// </summary>
        public void ResListFilter()
        {
            ClearThingList(Items); //清空列表项

            ListParamInfo listParam = new ListParamInfo(DataType); //构造参数

            // The filter view model comes back as object and is cast to FilterViewModel for the
            // file filter; a different runtime type would throw on that cast.
            object localResVm = GetFilterViewModel(appViewModel);

            //获取筛选项的筛选值，设置请求数据的值
            ApplyFileFilter(((FilterViewModel)localResVm).FileViewModel, listParam);
            // The two data-source checks are independent; if both flags are true, SetDataSource is
            // called twice and the IsShowMyAdd value is applied last.
            if (GetShowDownloadFlag(appViewModel))
            {
                SetDataSource(listParam, ResolveValue(18516));
            }
            if (appViewModel.IsShowMyAdd)
            {
                SetDataSource(listParam, ResolveValue(18522));
            }
       
            // Each filter panel writes its own part of the parameter in sequence; the local and
            // download classify panels are read from appViewModel rather than from the filter view
            // model.
            ApplyRendererFilter(GetRendererViewModel(localResVm), listParam);
            ApplyStyleFilter(GetStyleViewModel(localResVm), listParam);
            ApplyTagFilter(GetTagViewModel(localResVm), listParam);
            ApplyStarFilter(GetStarViewModel(localResVm), listParam);
            ApplySortFilter(GetSortViewModel(localResVm), listParam);
            ApplyLocalClassifyFilter(appViewModel.LocalClassifyViewModel, listParam);
            ApplyDownloadClassifyFilter(GetDownloadClassifyViewModel(appViewModel), listParam);

            // The combined filter is applied after all the individual panels have written their
            // values.
            ApplyFilter(localResVm, listParam);

            RequestListAsync(listParam); //获取列表项数据
        }

        /// <summary>
        /// 根据搜索框的值获取对应的列表项的值
        /// </summary>
        public void ResListSearchKeyword()
        {
            ClearThingList(Items); //清空列表项

            ListParamInfo listParam = new ListParamInfo(DataType); //构造参数
            
            // Unlike ResListFilter, only the combined filter is applied here; no individual panel
            // values or data source are read.
            ApplyFilter(GetFilterViewModel(appViewModel), listParam);

            // The reset comes after ApplyFilter, so the current values are already in listParam
            // before the UI is reset.
            ResetFilters(false, true, false);
            
            RequestListAsync(listParam); //获取列表项数据
        }
        
        /// <summary>
        /// 更新列表项的提示状态
        /// </summary>
        public void UpdateResListTipStatus(HabitViewModel habitVm)
        {
            // ToArray takes a snapshot, so the loop works on a fixed array even if Items changes
            // meanwhile.
            ApplyHabitTipStatus(habitVm, Items.ToArray()); //更新提示状态
        }

        /// <summary>
        /// 根据习惯设置更新列表项的显示状态
        /// </summary>
        private void ApplyHabitTipStatus(HabitViewModel habitVm, params ThingInfo[] items)
        {
            // An empty array leaves nothing to update; every item gets the same habit switches.
            for (int i = 0; i < items.Length; i++)
            {
                ThingInfo thingInfo = items[i];

                thingInfo.IsShowOnlineFunBtn = habitVm.IsShowOnlineResFunBtn; //显示在线素材的下载按钮
                thingInfo.IsShowJalvoDorId = GetIsShowOnlineResId(habitVm); //显示在线ID
                thingInfo.IsShowSize = habitVm.IsShowSize; //显示素材大小
                thingInfo.IsShowStars = habitVm.IsShowStar; //显示星星按钮
                SetIsShowDate(thingInfo, GetIsShowDate(habitVm)); //显示日期
                // Max-version info needs the habit flag and a type that is neither Video nor
                // Website; for example, a Video item with the flag on still gets IsShowMaxInfo
                // false.
                SetIsShowSetTop(thingInfo, GetIsShowSetTop(habitVm)); //显示置顶

                //显示最高版本信息；视频和网站不显示
                thingInfo.IsShowMaxInfo =
                    GetIsShowMaxVersion(habitVm) && GetDataType(thingInfo) != DataType.Video &&
                    !(GetDataType(thingInfo) == DataType.Website);
            }
        }

        #endregion


       

        #region  获取在线素材和本地素材对应

        /// <summary>
        /// 关联列表项的下载状态对应的UI
        /// </summary>
        /// <param name="thingInfo"></param>
        /// <param name="onlineResDic"></param>
        /// <param name="localResDic"></param>
        private void ApplyLocalResState(ThingInfo thingInfo, Dictionary<string, string> onlineResDic, Dictionary<string, ThingInfo> localResDic)
        {
            ResApiInfo resInfo = thingInfo.ResApiInfo; //取API接口的素材数据对象

            //显示在线素材的下载按钮图标状态
            if (thingInfo.IsOnline)
            {
                // Online items are matched by ll_id as a string; with no match the item's state is
                // left unchanged.
                bool havaOnline = onlineResDic.ContainsKey(resInfo.ll_id.ToString()); //不在线素材列表，则直接返回
                if (!havaOnline) return;
       
                thingInfo.IsHaveSourceFile = true; //共享文件夹存在
                thingInfo.Status = 3; //已下载状态
                // The dictionary value is the stored path, from which GetOnlineResFullPath
                // resolves the item's source file location.
                string path = onlineResDic[resInfo.ll_id.ToString()];
                
                thingInfo.GetOnlineResFullPath(path); //真正的源文件位置
            }
            //显示本地素材的下载按钮图标状态
            else
            {
                // The cloud icon is set before the early returns, so it updates even when no local
                // match exists; only sync_status 2 shows it.
                thingInfo.IsShowCloudIcon = resInfo.sync_status == 2; //同步云端图标
                
                //没有本地素材ID，则直接返回
                if (string.IsNullOrWhiteSpace(resInfo.local_res_id)) return; 
                // Local items are matched by local_res_id against localResDic; a missing or blank
                // id leaves IsHaveSourceFile untouched.
                bool haveRes = localResDic.ContainsKey(resInfo.local_res_id); //不在本地素材列表，则直接返回
                if (!haveRes) return;
                thingInfo.IsHaveSourceFile = true; //共享文件夹存在
                
                // Related state, paths, preview images, detail info and renderer list are all
                // assigned from the matching local entry.
                ThingInfo localThing = localResDic[resInfo.local_res_id];
                
                thingInfo.IsRelated = localThing.IsRelated; //相关按钮状态
                thingInfo.ResPath = localThing.ResPath; //共享文件夹中取下载路径  
                thingInfo.ImageList = localThing.ImageList; //共享文件夹中取视频预览路径  
                thingInfo.ResDetailInfo = localThing.ResDetailInfo; //共享文件夹中取缩略图
                thingInfo.RendererList = localThing.RendererList; //共享文件夹中取渲染器文件列表
                
                // The structure type is updated only after the paths and lists above are assigned,
                // and inspiration handling runs last.
                thingInfo.UpdateLocalResStructType();
               
                thingInfo.HandleInspiration(); //设置灵感 --云端
            }
        }

        #endregion


        #region  点击右键

        /// <summary>
        /// 打开右键菜单
        /// </summary>
        public void OpenRightMenu()
        {
            // The menu's item list is refreshed before the open action is recorded as a behaviour.
            RightMenuViewModel.UpdateMenuThingList(); //显示我的素材-右键菜单

            BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenRightMenu));
        }

        #endregion
    }
}
