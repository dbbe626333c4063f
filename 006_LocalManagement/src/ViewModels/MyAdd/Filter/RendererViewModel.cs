/*
 * Keeps a flat list of renderer type nodes for one DataType and lets the user filter, add, rename
 * and delete them. LoadData fills the list on a worker thread from the global cache. Typing in
 * SearchStr hides non-matching nodes and sets a "not found" prompt, which AddNewRenderer uses to
 * create the type through the API. ResListFilter records the clicked node and asks the app's list
 * view model to refilter. SetFilterParams reads the selection, adjusts it for that recorded node
 * once, writes comma-joined ids into the list parameters and reports the chosen names through
 * ExecuteSelect. DeleteRenderer scans local resources first and refuses to remove a type that any
 * resource still references.
 */
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels;
using PelneZa;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Views;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    /// <summary>
    /// 得到类型树
    /// </summary>
    public class RendererViewModel : ScreenEx
    {
        /// <summary>
        /// Every node, cache lookup, API call and database query in this view model is scoped to
        /// this data type.
        /// </summary>
        private readonly DataType DataType;//数据类型

        public RendererViewModel(DataType dataType) => DataType = dataType;
        /// <summary>
        /// 将选中的类型过滤操作
        /// </summary>
        public Action<object, string> ExecuteSelect { get; set; }

        /// <summary>
        /// Set by ResListFilter; SetFilterParams uses it once and then resets it to null.
        /// </summary>
        private RendererNode currentRendererNode;
        /// <summary>
        /// 当前节点
        /// </summary>
        private RendererNode CurrentRendererNode
        {
            get
            {
                return this.currentRendererNode;
            }
            set
            {
                this.currentRendererNode = value;
            }
        }

        /// <summary>
        /// -1 means no node is clicked; ResListFilter also stores -1 when the click carries a null
        /// node.
        /// </summary>
        private int clickRendererNodeId = -1;
        /// <summary>
        /// 点击选中的选项Id
        /// </summary>
        public int ClickRendererNodeId
        {
            get
            {
                return this.clickRendererNodeId;
            }
            set
            {
                this.clickRendererNodeId = value;
            }
        }
        private ObservableCollection<RendererNode> items = new ObservableCollection<RendererNode>();
        /// <summary>
        /// 类型树
        /// </summary>
        public ObservableCollection<RendererNode> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                this.Set(ref this.items, value, "Items");
            }
        }

        private string searchStr;
        /// <summary>
        /// 类型搜索文本
        /// </summary>
        public string SearchStr
        {
            get
            {
                return this.searchStr;
            }
            set
            {
                this.Set(ref this.searchStr, value, "SearchStr");
                // Any assignment, including one from code, refilters the visible items at once.
                LoadSearchData(value);
            }
        }

        private string newRendererText;
        /// <summary>
        /// 新类型文本
        /// </summary>
        public string NewRendererText
        {
            get
            {
                return this.newRendererText;
            }
            set
            {
                this.Set(ref this.newRendererText, value, "NewRendererText");
            }
        }
        /// <summary>
        /// 加载类型组
        /// </summary>
        public async override void LoadData()
        {
            base.LoadData();
            // GetRendererList runs off the calling thread; Items is only appended to here and is
            // never cleared first.
            var rendererList = await Task.Run(GetRendererList);
            foreach (RendererTypeInfo simpleNode in rendererList)
            {
                this.Items.Add(
                    new RendererNode(this.DataType, simpleNode.Id, simpleNode.Value)
                    {
                        FullName = simpleNode.Key,
                        SimpleName = simpleNode.SimpleName,
                        IsSystemRenderer = simpleNode.IsSystemRenderer
                    });//显示类型名
            }
        }
        /// <summary>
        /// 加载视图
        /// </summary>
        /// <param name="isFirstLoadView"></param>
        /// <param name="view"></param>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);
            // The key handler is attached only on the first load, so reloading the view doesn't
            // stack duplicate PreviewKeyDown handlers.
            if (!isFirstLoadView) return;
            //增加快捷键
            NewShortcutKeyUtil shortcutKeyUtil = new NewShortcutKeyUtil()
            {
                RendererVm = this
            };
            ((UserControl)view).PreviewKeyDown += new KeyEventHandler(shortcutKeyUtil.RendererList_KeyDown);
        }
        /// <summary>
        /// 更新缓存
        /// </summary>
        public void UpdateRendererCache()
        {
            // Stores a copy of Items in display order, including editing nodes that have no Id
            // yet.
            GlobalCache.SetRendererTypeList(this.DataType, this.Items.ToList());
        }

        /// <summary>
        /// 加载搜索数据(忽略大小写)
        /// </summary>
        /// <param name="newValue"></param>
        private void LoadSearchData(string newValue)
        {
            bool flag = string.IsNullOrEmpty(newValue);
            // An empty search clears the prompt; any other text builds the "type not found"
            // message around the search text.
            this.NewRendererText = flag ? "" : $"{Assets_Strings.TheType}{newValue}{Assets_Strings.NotFound}";
            foreach (RendererNode item in this.Items)
            {
                // The contains test ignores case, so "png" shows "PNG" and "apng". The exact-name
                // check below is case-sensitive, so searching "png" against "PNG" still leaves the
                // prompt showing.
                item.IsShow = flag || item.Name.Contains(newValue, StringComparison.OrdinalIgnoreCase);
                if (item.Name == newValue)
                {
                    this.NewRendererText = "";
                }
            }
        }
        /// <summary>
        /// 添加类型
        /// </summary>
        /// <param name="selNode"></param>
        public void AddRenderer(RendererNode selNode)
        {
            // A node that is not in Items is ignored, so nothing is inserted.
            int index = this.Items.IndexOf(selNode);
            if (index < 0)
            {
                return;
            }
            RendererNode rendererNode = new RendererNode(this.DataType)
            {
                Name = "",
                IsRename = true,//重命名
                DeleteNodeAction = DelAction//删除方法
            };//创建编辑节点
            // The blank node starts in rename mode right below the selected node and can remove
            // itself through DelAction.
            this.Items.Insert(index + 1, rendererNode);
        }
        /// <summary>
        /// 删除类型
        /// </summary>
        /// <param name="e"></param>
        private void DelAction(RendererNode e)
        {
            // Remove does nothing if the node is already gone.
            this.Items.Remove(e);//删除本组显示
        }
        /// <summary>
        /// 添加按钮动作
        /// </summary>
        public async void AddNewRenderer()
        {
            // The new type's name is taken from the search text, so an empty search adds nothing.
            if (string.IsNullOrEmpty(this.SearchStr)) return;
            var ret = await MyAddApi.GetMyAddApi().AddRendererAsync(this.DataType, this.SearchStr);
            if (ret.IsOk)
            {
                // Clearing the prompt hides the add view; the node then gets the Id the API
                // returned.
                this.NewRendererText = null;//隐藏添加视图
                this.Items.Add(
                    new RendererNode(this.DataType)
                    {
                        Id = ret.data,
                        Name = this.SearchStr,
                        DeleteNodeAction = DelAction//增加删除事件
                    });
            }
            else
            {
                this.ShowSnackMsg($"{Assets_Strings.AddPicTypeFailed}【{this.SearchStr}】{Assets_Strings.Msg}:{ret.msg}");
            }
        }
        /// <summary>
        /// 编辑类型
        /// </summary>
        /// <param name="selNode"></param>
        public void EditRenderer(RendererNode selNode)
        {
            if (selNode == null) return;
            // System renderers can't be renamed; the user gets a message and the node stays
            // unchanged.
            if (selNode.IsSystemRenderer)
            {
                this.ShowSnackMsg(Assets_Strings.NoInfo2);
                return;
            }
            selNode.IsRename = true;//重命名
        }
        /// <summary>
        /// 删除类型
        /// </summary>
        /// <param name="selNode"></param>
        public async void DeleteRenderer(RendererNode selNode)
        {
            if (selNode == null) return;
            if (selNode.IsSystemRenderer)
            {
                this.ShowSnackMsg(Assets_Strings.SystemTypeCannotDelete);
                return;
            }
            // The position is looked up before the confirmation dialog and the awaits below, and
            // RemoveAt uses it later.
            int index = this.Items.IndexOf(selNode);
            if (index < 0) return;
            // Cancelling the dialog ends the delete without any database or API call.
            if (!GlobalInfo.Tip.ShowDialog($"{Assets_Strings.DelConfirm}【{selNode.Name}】", Assets_Strings.Tips, Assets_Strings.Ok, Assets_Strings.Cancel, null)) return;
            bool flag = true;
            int rendererId = selNode.GetId();
            //1.异步方法检查类型是否已被使用
            var task = NasUtil.ExecuteTask(async () => await MyAddDbUtil.GetAllLocalRes(false, this.DataType));
            // The first await yields the inner task and the second yields the local resource list.
            var taskRet = await await task;
            foreach (ThingInfo info in taskRet)
            {
                // Renderer ids on resources are strings, so the numeric id is converted before
                // comparing. One match is enough to block the delete.
                var pathInfo = info.RendererList.FirstOrDefault(t => t.RendererId == rendererId.ToString());
                if (pathInfo != null)
                {
                    //已被引用
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                // The node is removed from Items only after the server reports success.
                var ret = await MyAddApi.GetMyAddApi().DeleteRendererAsync(rendererId);
                if (ret.IsOk)
                {
                    this.Items.RemoveAt(index);
                }
                else
                {
                    this.ShowSnackMsg($"{Assets_Strings.DelFailed}【{selNode.Name}】Msg:{ret.msg}");
                }
            }
            else
            {
                this.ShowSnackMsg($"{Assets_Strings.NoInfo1}【{selNode.Name}】");
            }
        }
        #region 对外接口
        /// <summary>
        /// 让窗口的列表按照选中的分类进行过滤
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string itemStr = "";
            paramInfo.RendererVersion = null;
            // Only selected nodes that have an Id count, so editing nodes without an Id never
            // become filter values.
            HashSet<RendererNode> newVal = new HashSet<RendererNode>(this.Items.Where((RendererNode t) => t.IsSelected && t.Id.HasValue));

            if (this.CurrentRendererNode != null)
            {
                // The clicked node is removed from the set if its IsSelected is true and added if
                // it is false; it is then consumed.
                if (this.CurrentRendererNode.IsSelected)
                {
                    newVal.Remove(this.CurrentRendererNode);
                }
                else
                {
                    newVal.Add(this.CurrentRendererNode);
                }
                this.CurrentRendererNode = null;
            }
            // A filter applies only when some, but not all, nodes are chosen. Example: five items
            // with ids 3 and 7 chosen give RendererVersion "3,7" and itemStr "a;b". Choosing none,
            // or as many as Items holds, leaves RendererVersion null and itemStr empty.
            if (newVal.Count < this.Items.Count && newVal.Any())
            {
                //找到列表的参数传入
                paramInfo.RendererVersion = string.Join(",", from t in newVal
                                                             select t.Id);
                itemStr = string.Join(";", from t in newVal
                                           select t.Name);
            }
            //执行图片选择器过滤操作
            Action<object, string> action = this.ExecuteSelect;
            // The callback receives the joined names, or an empty string when no filter applies.
            if (action != null)
            {
                action(this, itemStr);
            }
        }
        /// <summary>
        /// 点击过滤（选中类型）
        /// </summary>
        /// <param name="clickNode"></param>
        public void ResListFilter(RendererNode clickNode)
        {
            this.CurrentRendererNode = clickNode;
            ClickRendererNodeId = clickNode?.GetId() ?? -1;
            AppViewModel viewModel = GlobalCache.GetAppViewModel(this.DataType);
            if (viewModel != null)
            {
                // The list view model is asked to refilter even when the click carries a null
                // node.
                viewModel.MyAddListViewModel.ResListFilter();
            }
            if (clickNode == null) return;

            // System types are logged by id and user types by name, as "name:<Name>".
            string data = clickNode.IsSystemRenderer ? clickNode.Id.ToString() : $"name:{clickNode.Name}";
            BehaviorHelper.Record(BehaviorUid.RendererFilterView.GetDescription() + $":{data}");
        }
        /// <summary>
        /// 重置选择状态
        /// </summary>
        public void ResetValue()
        {
            // Clears every selection, then reports an empty name string so the listener drops its
            // filter.
            CoreUtil.ForEachEx(this.Items, t => t.IsSelected = false);
            //图片选择器执行过滤操作
            Action<object, string> action = this.ExecuteSelect;
            string arg = "";
            if (action != null)
            {
                action(this, arg);
            }
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 获取类型树
        /// </summary>
        /// <returns></returns>
        private List<RendererTypeInfo> GetRendererList()
        {
            // The cached list for this data type is read directly; LoadData calls this on a worker
            // thread.
            return GlobalCache.GetRendererTypeList(this.DataType, false);
        }
        #endregion
    }
}
