/*
 * Loads the tag list for one resource data type from GlobalCache into Items, tracks which tags are
 * selected, and hides tags that don't match the search text. It adds, renames and deletes tags
 * through MyAddApi. A selection change reaches the resource list in one of two ways: ResListFilter
 * asks the app's MyAddListViewModel to re-filter, while SetFilterParams writes the selected tag
 * IDs into a ListParamInfo and passes a joined name string to ExecuteSelect. Turning on
 * IsShowDetermineBtn makes the model work as a dialog, where selection changes start no filtering.
 * The static helpers open this model, or a TagsViewModel, as a dialog to edit the tags of one or
 * many resources. They then call the API and update both the in-memory records and the local
 * database.
 */
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using PelneZa;
using PelneZa.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    /// <summary>
    /// 标签视图
    /// </summary>
    public class TagViewModel : ScreenEx, LocalManagement.Utils.ITagListViewModel
    {
        /// <summary>
        /// 是否已请求加载过数据
        /// </summary>
        public bool IsLoadedData = false;

        /// <summary>
        /// 资源类型
        /// </summary>
        private DataType dataType;
        /// <summary>
        /// 资源类型
        /// </summary>
        public DataType DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// 执行选中标签时，查询资源用，参数1=当前Vm,参数2=标签
        /// </summary>
        private Action<object, string> executeSelect;
        /// <summary>
        /// 执行选中标签时，查询资源用，参数1=当前Vm,参数2=标签
        /// </summary>
        public Action<object, string> ExecuteSelect { get => executeSelect; set => executeSelect = value; }

        /// <summary>
        /// 被点击的标签（用于在界面检索资源时参考用）
        /// </summary>
        private TagNode clickTagNode;
        /// <summary>
        /// 被点击的标签（用于在界面检索资源时参考用）
        /// </summary>
        public TagNode ClickTagNode { get => clickTagNode; set { clickTagNode = value; } }

        /// <summary>
        /// 被点击的标签ID（用于在界面检索资源）
        /// </summary>
        private int clickTagNodeId = -1;
        /// <summary>
        /// 被点击的标签ID（用于在界面检索资源）
        /// </summary>
        public int ClickTagNodeId { get => clickTagNodeId; set { clickTagNodeId = value; } }

        /// <summary>
        /// 标签名称列表
        /// </summary>
        private List<string> tagNames;
        /// <summary>
        /// 标签名称列表
        /// </summary>
        public List<string> TagNames { get => tagNames; set => tagNames = value; }

        /// <summary>
        /// 搜索标签名称时输入的文本
        /// </summary>
        private string searchStr;
        /// <summary>
        /// 搜索标签名称时输入的文本
        /// </summary>
        public string SearchStr
        {
            get => searchStr;
            set
            {
                // The value is stored before Search runs, and Search runs on every assignment,
                // including the null set by LoadData. Null or empty text makes every item visible
                // and empties NewTagText.
                Set(ref searchStr, value, "SearchStr");
                Search(value);
            }
        }

        /// <summary>
        /// 要添加的新标签文字(也用于重命名竞态时传递的参数)
        /// </summary>
        private string newTagText;
        /// <summary>
        /// 要添加的新标签文字(也用于重命名竞态时传递的参数)
        /// </summary>
        public string NewTagText { get => newTagText; set => Set(ref newTagText, value, "NewTagText"); }

        /// <summary>
        /// 是否全选
        /// </summary>
        private bool isSelectAll;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsSelectAll
        {
            get => isSelectAll;
            set
            {
                // Every item is updated, hidden ones too, so select-all also covers tags filtered
                // out by the search text.
                Set(ref isSelectAll, value, "IsSelectAll");

                // 更新选中状态
                CoreUtil.ForEachEx(this.Items, t => t.IsSelected = value);

                // In dialog mode a selection is only applied when the dialog is confirmed, so no
                // filtering runs here. The IsShowDetermineBtn setter also sets IsShowSeparator,
                // and the second check covers the separator being turned on by itself.
                if (IsShowDetermineBtn) return;
                if (IsShowSeparator) return;

                // 搜索结果
                ResListFilter(null);
            }
        }

        /// <summary>
        /// 显示的标签集
        /// </summary>
        private ObservableCollection<TagNode> items;
        /// <summary>
        /// 显示的标签集
        /// </summary>
        public ObservableCollection<TagNode> Items { get => items; set => Set(ref items, value, nameof(Items)); }

        /// <summary>
        /// 当前选中的标签
        /// </summary>
        private TagNode selectedItem;
        /// <summary>
        /// 当前选中的标签
        /// </summary>
        public TagNode SelectedItem { get => selectedItem; set { Set(ref selectedItem, value, "SelectedItem"); } }

        /// <summary>
        /// 是否显示确定按钮
        /// </summary>
        private bool isShowDetermineBtn = false;
        /// <summary>
        /// 是否显示确定按钮
        /// </summary>
        public bool IsShowDetermineBtn { get => isShowDetermineBtn; set { Set(ref isShowDetermineBtn, value, "IsShowDetermineBtn"); IsShowSeparator = value; } }

        /// <summary>
        /// 是否显示分割线
        /// </summary>
        private bool isShowSeparator = false;
        /// <summary>
        /// 是否显示分割线
        /// </summary>
        public bool IsShowSeparator { get => isShowSeparator; set { Set(ref isShowSeparator, value, "IsShowSeparator"); } }

        /// <summary>
        /// 无参构造
        /// </summary>
        public TagViewModel()
        {
            // DisplayName is set to the same fixed text that SetFilterParams and ResetValue pass
            // to ExecuteSelect when no tag filter applies.
            DisplayName = "标签筛选不在界面上呀";

            // 显示的标签集
            Items = new ObservableCollection<TagNode>();

            // 标签名称列表
            TagNames = new List<string>();
        }


        /// <summary>
        /// 参数构造
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="tagNames"></param>
        public TagViewModel(DataType dataType, IEnumerable<string> tagNames) : this()
        {
            this.DataType = dataType;
            // These names are only read by LoadData, which preselects the loaded nodes whose names
            // match.
            if (tagNames != null) this.TagNames.AddRange(tagNames);
        }


        /// <summary>
        /// 加载标签数据
        /// </summary>
        public override async void LoadData()
        {
            // The base load runs first. The search text is then cleared, which makes all current
            // items visible before the list is emptied.
            base.LoadData();

            // 清空 输入及搜索区
            SearchStr = null;
            // Search has already set this to an empty string, and it is now set to null.
            NewTagText = null;

            // 清空表区数据 
            this.Items.Clear();

            // 调用API获取所有标签结点列表
            var resVm = await GlobalCache.GetTagListAsync(this.DataType, false);

            // Nodes are preselected by name against TagNames. Each node's DeleteNodeAction removes
            // it from this model's Items.
            foreach (var item in resVm)
            {
                this.Items.Add(
                    new TagNode(this.DataType)
                    {
                        Id = item.Id,
                        Name = item.Name,
                        DeleteNodeAction = t => Items.Remove(t),
                        IsSelected = this.TagNames.Contains(item.Name)
                    });
            }

            // 标记为已请求加载过数据
            IsLoadedData = true;
        }

        /// <summary>
        /// 视图加载完成后执行
        /// </summary>
        /// <param name="isFirstLoadView"></param>
        /// <param name="view"></param>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);

            // The key handler is attached only on the first load of a view, so it is not
            // subscribed again each time the view reloads.
            if (!isFirstLoadView) return;

            // 设置捷键上下文
            NewShortcutKeyUtil shortcutKeyUtil = new NewShortcutKeyUtil() { TagVm = this };
            ((System.Windows.Controls.UserControl)view).PreviewKeyDown += shortcutKeyUtil.TagList_KeyDown;
        }


        /// <summary>
        /// 刷新数据
        /// </summary>
        public async void RefreshData()
        {
            // Does nothing until LoadData has completed at least once, so a refresh never builds
            // the list before its first load.
            if (!IsLoadedData) return;

            // 记录选中的标签
            List<int?> selTags = Items.Where(t => t.IsSelected).Select(t => t.Id).ToList();
            // 清空表区数据 
            this.Items.Clear();

            // 调用API获取所有标签结点列表
            var resVm = await GlobalCache.GetTagListAsync(this.DataType, false);

            // Unlike LoadData, selection is restored by tag Id from the list taken before
            // clearing, so a renamed tag stays selected after the reload.
            foreach (var item in resVm)
            {
                this.Items.Add(
                    new TagNode(this.DataType)
                    {
                        Id = item.Id,
                        Name = item.Name,
                        DeleteNodeAction = t => Items.Remove(t),
                        IsSelected = selTags.Contains(item.Id)
                    });
            }

            // 按搜索文本刷新显示
            Search(SearchStr);
        }

        /// <summary>
        /// Example: for value "ab" and items "abc", "ab" and "x", the first two are shown and "x"
        /// is hidden. NewTagText ends up empty because "ab" matches exactly. The match uses
        /// string.Contains, which is case-sensitive.
        /// </summary>
        private void Search(string value)
        {
            bool isEmtyValue = string.IsNullOrEmpty(value);

            // 刷新要添加的新标签文字
            NewTagText = isEmtyValue ? "" : "添加新标签“" + value + "”";

            foreach (var item in Items)
            {
                // 显示符合搜索文本的标签结点，搜索不到的结点隐藏
                item.IsShow = isEmtyValue || item.Name.Contains(value);

                // 标签已经存在时，不提示添加
                if (item.Name == value) NewTagText = "";
            }
        }

        /// <summary>
        /// 添加一个标签
        /// </summary>
        /// <param name="selNode"></param>
        public void AddTag(TagNode selNode)
        {
            // 获取选中项的索引
            int i = Items.IndexOf(selNode);

            // A node that is not in Items leaves the list unchanged.
            if (i < 0) return;

            // 创建标签结点
            TagNode node = new TagNode(this.DataType) { Name = "" };
            // The new node has an empty name and no Id, and it starts in rename mode so it can be
            // named in place.
            node.IsRename = true;
            // The delete action removes this node from the list, so a node that never gets a name
            // can be dropped locally.
            node.DeleteNodeAction = t => Items.Remove(t);

            // 添加到选中结点后
            Items.Insert(i + 1, node);
        }

        /// <summary>
        /// 新增标签
        /// </summary>
        public async void AddNewTag()
        {
            // The tag name sent to the API is the search text, not NewTagText, which only holds
            // the prompt text.
            if (string.IsNullOrEmpty(this.SearchStr)) return;

            // The Id returned in resData.data becomes the new node's Id.
            WebResult<int?> resData = await MyAddApi.GetMyAddApi().AddTagAsync(this.DataType, this.SearchStr);

            // On failure, the list and the input text stay as they are, and the server message is
            // shown.
            if (!resData.IsOk)
            {
                // 提示新增失败
                GlobalInfo.Tip.ShowCenterTip($"新增标签“{this.SearchStr}”失败：{resData.msg}");
                return;
            }

            // 清空 输入区
            this.NewTagText = null;

            // 添加到列表
            this.Items.Add(new TagNode(this.DataType)
            {
                Id = resData.data,
                Name = this.SearchStr,
                DeleteNodeAction = t => Items.Remove(t)
            });
        }

        /// <summary>
        /// 编辑结点
        /// </summary>
        /// <param name="selNode"></param>
        public void EditTag(TagNode selNode)
        {
            // A null node is ignored. Otherwise only the node's rename flag is set.
            if (selNode == null) return;
            selNode.IsRename = true;
        }

        /// <summary>
        /// 删除指定标签
        /// </summary>
        /// <param name="selNode"></param>
        public async void DeleteTag(TagNode selNode)
        {
            // 获取标签的索引
            int i = this.Items.IndexOf(selNode);
            // A node that is not in the list is ignored before any confirmation dialog is shown.
            // The index found here is used for the removal after the API call.
            if (i < 0) return;

            // 删除确认
            if (!GlobalInfo.Tip.ShowDialog($"确定要删除标签“{selNode.Name}”吗？", "提示", "确定", "取消", null)) return;

            // 点击了【确定】
            WebResult resData = await MyAddApi.GetMyAddApi().DeleteTagAsync(Convert.ToInt32(selNode.Id));
            // The node is removed from the list only after the server reports success.
            if (!resData.IsOk)
            {
                // 提示删除失败
                GlobalInfo.Tip.ShowCenterTip($"删除标签“{selNode.Name}”失败：{resData.msg}");
                return;
            }

            // 从列表中移除
            this.Items.RemoveAt(i);
        }

        /// <summary>
        /// 获取已选择的标签集
        /// </summary>
        /// <returns></returns>
        public List<TagNode> GetSelectedItems()
        {
            // Hidden items count too, so tags selected before a search narrowed the list are still
            // returned.
            return Items.Where(t => t.IsSelected).ToList();
        }

        /// <summary>
        /// <para>刷新标签列表选中项，并设置参数到FilterViewModel实例参数中，执行筛选回调</para>
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            // Example: Items holds five nodes, and two with Ids 3 and 7, named "a" and "b", are
            // selected. TagId becomes "3,7" and the text sent to ExecuteSelect is "a;b". With all
            // five selected, temp.Count equals Items.Count and no tag filter is set.
            string search = "标签筛选不在界面上呀";

            // TagId is reset first, so a null TagId after this call means no tag filter.
            paramInfo.TagId = null;

            // Only selected nodes that have an Id are collected. The HashSet lets the clicked node
            // be added or removed as a plain set operation.
            HashSet<TagNode> temp = new HashSet<TagNode>(Items
                .Where(t => t.IsSelected && t.Id.HasValue));

            // The clicked node's IsSelected still holds its state before the click, so the code
            // uses the opposite state to predict the selection that follows the click.
            if (ClickTagNode != null)
            {
                // 切换点击标签的选中状态
                if (ClickTagNode.IsSelected)
                {
                    temp.Remove(ClickTagNode);
                }
                else
                {
                    temp.Add(ClickTagNode);
                }

                // The pending click is cleared so a later call does not toggle the same node
                // again.
                ClickTagNode = null;
            }

            // 全部选中时不筛选；检查是否有结点被选中 
            if (temp.Count < Items.Count && temp.Any())
            {
                // 输出标签ID
                paramInfo.TagId = string.Join(",", temp.Select(t => t.Id));
                // 输出标签名称
                search = string.Join(";", temp.Select(t => t.Name));
            }

            // 执行筛选
            ExecuteSelect?.Invoke(this, search);
        }

        /// <summary>
        /// 对资源列表执行筛选
        /// </summary>
        /// <param name="clickNode"></param>
        public virtual void ResListFilter(TagNode clickNode)
        {
            // 被点击的标签（用于在界面检索资源):默认传入设置的TagNode，能够跨类型
            ClickTagNode = clickNode;
            // The Id is taken from GetId, or is -1 when no node was clicked, for example when
            // select-all calls this with null.
            ClickTagNodeId = clickNode?.GetId() ?? -1;

            // 当不是自动检索时
            if (IsShowDetermineBtn) return;
            // In dialog mode no automatic search runs. The clicked node is still recorded above.
            if (IsShowSeparator) return;

            // The app view model is looked up by data type. If none is cached for that type, no
            // list is re-filtered.
            object vm = GlobalCache.GetAppViewModel(this.DataType);
            if (vm != null)
            {
                // 切换资源种类
                var myAddListVm = (vm as AppViewModel).MyAddListViewModel;

                // 主动搜索
                myAddListVm.ResListFilter();
            }

            // A behaviour log entry is written only for a real tag click, not for select-all.
            if (clickNode == null) return;

            // 输出筛选LOG
            BehaviorHelper.Record(
                    BehaviorUid.TagFilterView.GetDescription() +
                        ": \"类型\"=" + clickNode.Name);
        }

        /// <summary>
        /// 重置值
        /// </summary>        
        public void ResetValue()
        {
            // 取消选中
            CoreUtil.ForEachEx(Items, t => t.IsSelected = false);

            // 执行筛选
            ExecuteSelect?.Invoke(this, "标签筛选不在界面上呀");
        }


        /// <summary>
        /// 打开标签视图
        /// </summary>
        /// <returns></returns>
        public static async Task<bool?> OpenTagView(TagViewModel vm, string style = "")
        {
            // The dialog has a fixed size of 270 by 370 and cannot be resized. Its position is set
            // manually rather than centred.
            Dictionary<string, object> setting = new Dictionary<string, object>()
            {
                ["Height"] = 370,
                ["Width"] = 270,
                ["ResizeMode"] = ResizeMode.NoResize,
                ["WindowStartupLocation"] = WindowStartupLocation.Manual
            };

            // A custom window style is applied only when a resource key is given. TryFindResource
            // returns null if the key does not exist.
            if (!string.IsNullOrWhiteSpace(style))
            {
                setting["IsCustomStyle"] = true;
                setting["Style"] = Application.Current.TryFindResource(style);
            }

            // 打开对话框
            return await Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>().ShowDialogAsync(vm, null, setting);
        }

        /// <summary>
        /// 修改资源标签
        /// </summary>
        /// <returns></returns>
        public static async Task<System.Tuple<bool, List<TagNode>>> ModifyResTags(
            ThingInfo thingInfo)
        {
            // This default (false, null) is returned on every path that fails or is cancelled.
            System.Tuple<bool, List<TagNode>> result = System.Tuple.Create(false, (List<TagNode>)null);

            // If the user may not edit this data type, the method stops before opening any dialog.
            if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.Edit, true)) return result;

            // The dialog starts with the resource's current tag names selected.
            TagViewModel vm = new TagViewModel(thingInfo.DataType, thingInfo.GetTagNames());
            // Dialog mode keeps tag clicks from filtering the resource list while the user is
            // still choosing.
            vm.IsShowDetermineBtn = true;

            // 打开标签选择窗体
            bool? dr = await OpenTagView(vm, "");
            // Any result other than true, such as cancel or closing the window, stops without
            // changes.
            if (dr != true)
            {
                return result;
            }

            // res collects the success flags of up to two API calls. errMsg keeps the message of
            // the last call made.
            List<bool> res = new List<bool>();
            string errMsg = "";

            // 资源原有的标签
            List<string> oldTagNames = new List<string>(TagNode.SplitTagName(thingInfo.ResApiInfo.tagname_list));
            // The old tags are found by matching the resource's stored tag names against the
            // loaded nodes. Old names with no matching node are left out of both the add and the
            // remove sets.
            List<TagNode> oldTags = vm.Items.Where(t => oldTagNames.Contains(t.Name)).ToList();

            // 选中的标签
            List<TagNode> selItems = vm.GetSelectedItems();

            // 保存时，新增的标签
            List<TagNode> newTags = selItems.Where(t => !oldTags.Contains(t)).ToList();

            // Example: with old tags {A, B} and selection {B, C}, C is appended here and A is
            // removed below.
            if (newTags.Any())
            {
                // 调用API追加标签
                WebResult resData = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(
                    ResEditType.AppendTags,
                    TagNode.MergeTagName(newTags.Select(t => t.Name)),
                    new ThingInfo[] { thingInfo });

                res.Add(resData.IsOk);
                errMsg = resData.msg;
            }

            // The removal runs only when no append was needed or the append succeeded, so a failed
            // append skips the removal.
            if (!res.Any() || res.All(t => t))
            {
                // 要删除的标签
                List<TagNode> lostTags = oldTags.Where(t => !selItems.Contains(t)).ToList();

                if (lostTags.Any())
                {
                    // 调用API删除标签
                    WebResult resData = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(
                        ResEditType.RemoveTags,
                        TagNode.MergeTagName(lostTags.Select(t => t.Name)),
                        new ThingInfo[] { thingInfo });

                    res.Add(resData.IsOk);
                    errMsg = resData.msg;
                }
            }

            // If both calls were skipped, res is empty, All returns true, and the method goes on
            // to the success path.
            if (!res.All(t => t))
            {
                // 提示修改失败
                GlobalInfo.Tip.ShowCenterTip("修改资源标签失败：" + errMsg);
                return result;
            }

            // 成功时，更新DB
            string tagNames = TagNode.MergeTagName(selItems.Select(t => t.Name));
            // The in-memory tag list is replaced by the full selection, not by merging in the
            // changes.
            thingInfo.ResApiInfo.tagname_list = tagNames;

            // The local database is written only for local resources that have a source file.
            // Other resources are updated in memory only.
            if (thingInfo.IsLocalResAndHaveSourceFile())
            {
                (thingInfo.ResDetailInfo as LocalResBase).TagNameList = tagNames;

                await MyAddDbUtil.ModifyRes(new ThingInfo[] { thingInfo });
            }

            // On success the result is true together with the selected nodes, so the caller can
            // refresh what it shows.
            return System.Tuple.Create(true, selItems);
        }

        /// <summary>
        /// 批量修改资源标签
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="thingInfos"></param>
        /// <returns></returns>
        public static async Task BatchModifyResTags(DataType dataType, List<ThingInfo> thingInfos)
        {
            if (!PermissionUtil.IsCanOperate(dataType, OperateType.Edit, true)) return;

            // TagsViewModel is passed to OpenTagView as a TagViewModel, and it also supplies
            // IsAddOperate, which decides whether the selected tags are added or removed.
            TagsViewModel vm = new TagsViewModel(dataType, thingInfos.ToArray());
            // 打开标签选择窗体
            bool? dr = await OpenTagView(vm, "TagsViewStyle");
            // Any result other than true stops without changes.
            if (dr != true)
            {
                return;
            }

            // 选中的标签
            List<TagNode> selItems = vm.GetSelectedItems();
            // With nothing selected, no API call is made.
            if (!selItems.Any()) return;

            // 是否追加标签，否则删除标签
            string tagNames = TagNode.MergeTagName(selItems.Select(t => t.Name));
            // One call applies the same tag names to every resource, either appending or removing
            // them depending on the dialog's mode.
            ResEditType editType = vm.IsAddOperate ? ResEditType.AppendTags : ResEditType.RemoveTags;

            WebResult resData = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(editType, tagNames, thingInfos.ToArray());

            // On failure, no local record is changed.
            if (!resData.IsOk)
            {
                // 提示修改失败
                GlobalInfo.Tip.ShowCenterTip("批量修改资源标签失败：" + resData.msg);
                return;
            }

            // 成功时，更新DB
            foreach (var item in thingInfos)
            {
                // Each resource's new tag list is worked out from its own current names. The
                // HashSet prevents a tag from appearing twice when appending.
                HashSet<string> names = new HashSet<string>(item.GetTagNames());

                // Append adds all selected names. Remove takes out only the selected names the
                // resource already has.
                if (vm.IsAddOperate)
                {
                    CoreUtil.AddRange(names, selItems.Select(t => t.Name));
                }
                else
                {
                    CoreUtil.ForEachEx(selItems, t => names.Remove(t.Name));
                }

                string newTagNames = TagNode.MergeTagName(names);
                // The merged names replace the resource's in-memory tag list before the local
                // database check.
                item.ResApiInfo.tagname_list = newTagNames;

                // Resources that are not local, or have no source file, are updated only in
                // memory.
                if (!item.IsLocalResAndHaveSourceFile()) continue;

                (item.ResDetailInfo as LocalResBase).TagNameList = newTagNames;

                // Each resource is written to the local database with its own call, inside the
                // loop.
                await MyAddDbUtil.ModifyRes(new ThingInfo[] { item });
            }
        }
    }
}
