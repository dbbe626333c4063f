/*
 * Backs a tag picker for one data type. LoadData fills Items from the global tag cache and
 * preselects tags by name, and RefreshData later rebuilds the list while keeping the selection by
 * Id. The search text filters rows and offers a "new tag" prompt, and adding or deleting tags goes
 * through the inspiration API for Work and the MyAdd API for every other type. With the confirm
 * button hidden, select-all and clicks refresh the image list at once; with it shown, the caller
 * reads the selection after the dialog closes. The static helpers open this view as a dialog and
 * push tag changes to the server, then to the in-memory records and, for local resources, the
 * local database.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;

public class TagViewModel : ScreenEx, LocalManagement.Utils.ITagListViewModel
{
    /// <summary>
    /// 是否加载完了数据
    /// </summary>
    public bool IsLoadedData;

    #region 绑定字段

    /// <summary>
    /// 数据类型
    /// </summary>
    private DataType m_DataType;
    public DataType DataType { 
        get => m_DataType; 
        set
        {
            m_DataType = value;
        }
    }

    /// <summary>
    /// 回调方法
    /// </summary>
    private System.Action<object, string> m_ExecuteSelect;
    /// <summary>
    /// Receives this view model and a display string: the comma-joined names of the selected tags,
    /// or the localized "Msg_All" text when none apply.
    /// </summary>
    public System.Action<object, string> ExecuteSelect { get => m_ExecuteSelect; set => m_ExecuteSelect = value; }

    private TagNode m_ClickTagNode;
    public TagNode ClickTagNode { 
        get => m_ClickTagNode; 
        set
        {
            m_ClickTagNode = value;
        }
    }

    /// <summary>
    /// Holds the Id of the node last passed to ResListFilter, or -1 when that call had no node.
    /// </summary>
    private int m_ClickTagNodeId;
    public int ClickTagNodeId
    {
        get => m_ClickTagNodeId;
        set
        {
            m_ClickTagNodeId = value;
        }
    }

    /// <summary>
    /// 标签名称集合
    /// </summary>
    private List<string> m_TagNames;
    public List<string> TagNames { get => m_TagNames; set => m_TagNames = value; }

    /// <summary>
    /// 搜索文字
    /// </summary>
    private string m_SearchStr;
    public string SearchStr
    {
        get => m_SearchStr;
        set
        {
            // 清空了搜索文字
            if (!string.IsNullOrEmpty(m_SearchStr) && string.IsNullOrEmpty(value))
                GlobalCache.RecordUserBehavior(BehaviorUid.TagWin3);

            // The cleared-search behaviour is checked against the old value before Set overwrites
            // it, so it is recorded only on a change from non-empty to empty.
            Set(ref m_SearchStr, value);

            // Runs on every assignment, including the null set in LoadData, so row visibility and
            // NewTagText always follow the current search text.
            FilteringContent(value);
        }
    }

    /// <summary>
    /// 新建标签文字
    /// </summary>
    private string m_NewTagText;
    public string NewTagText { 
        get => m_NewTagText; 
        set
        {
            Set(ref m_NewTagText, value);
        }
    }

    private bool m_IsSelectAll;
    /// <summary>
    /// 全选
    /// </summary>
    public bool IsSelectAll
    { 
        get => m_IsSelectAll;
        set
        {
            // The value is copied into a local that the ForEachEx lambda captures.
            var newValue = value;
            Set(ref m_IsSelectAll, newValue);
            // Every row is changed, including rows that the search has hidden.
            Items.ForEachEx(t => t.IsSelected = newValue);

            // 显示确定按钮
            if (IsShowDetermineBtn) return;

            // 显示分隔栏
            if (IsShowSeparator) return;

            // 过滤资源
            ResListFilter(null);
        }
    }


    /// <summary>
    /// 标签列表
    /// </summary>
    private ObservableCollection<TagNode> m_Items;
    public ObservableCollection<TagNode> Items { 
        get => m_Items; 
        set => Set(ref m_Items, value); 
    }

    private TagNode m_SelectedItem;
    public TagNode SelectedItem { 
        get => m_SelectedItem;
        set
        {
            Set(ref m_SelectedItem, value);
        }
    }

    /// <summary>
    /// 是否显示确认按钮
    /// </summary>
    private bool m_IsShowDetermineBtn;
    public bool IsShowDetermineBtn { 
        get => m_IsShowDetermineBtn; 
        set
        {
            Set(ref m_IsShowDetermineBtn, value);

            // Showing or hiding the confirm button also shows or hides the separator, so setting
            // this to false clears both of the flags that ResListFilter checks.
            IsShowSeparator = value;
        }
    }

    /// <summary>
    /// 是否显示分隔符
    /// </summary>
    private bool m_IsShowSeparator;
    public bool IsShowSeparator { 
        get => m_IsShowSeparator; 
        set
        {
            Set(ref m_IsShowSeparator, value);
        }
    }

    #endregion

    #region 构造方法

    /// <summary>
    /// 构造方法
    /// </summary>
    public TagViewModel()
    {
        DisplayName = LanguageManager.GetValue("Msg_All");

        // Items and TagNames are created here, so the other members can use them without null
        // checks unless a caller replaces them.
        Items = new();

        TagNames = new();
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="tagNames"></param>
    public TagViewModel(DataType dataType, IEnumerable<string> tagNames) : this()
    {
        DataType = dataType;
        // A null name list leaves TagNames empty, so no tag is preselected.
        if (tagNames is null) return;

        TagNames.AddRange(tagNames);
    }

    #endregion

    #region 公开方法

    /// <summary>
    /// 加载数据
    /// </summary>
    public override async void LoadData()
    {
        base.LoadData();

        // Clearing the search first runs FilteringContent on the old rows, which sets NewTagText
        // to ""; the next line then sets it to null.
        this.SearchStr = null;
        this.NewTagText = null;
        Items.Clear();

        // 默认选中所属标签
        foreach (var tagNode in await GlobalCache.GetTagListAsync(DataType, false))
        {
            // New rows are preselected when their name matches a name given to the constructor.
            // The match is by exact name, not by Id.
            Items.Add(new(this.DataType) {
                Id = tagNode.Id,
                Name = tagNode.Name,
                DeleteNodeAction = t => Items.Remove(t),
                IsSelected = TagNames.Contains(tagNode.Name)
            });
        }

        IsLoadedData = true;
    }

    /// <summary>
    /// 完成加载指定时机视图查找到的UI元素
    /// </summary>
    /// <param name="isFirstLoadView">是不是第一次加载视图查找到的UI元素</param>
    /// <param name="view"></param>
    protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
    {
        base.OnViewLoadedEx(isFirstLoadView, view);

        if (!isFirstLoadView) return;

        // 绑定按键
        var userControl = (UserControl)view;
        // A handler is attached only on the first view load, so reloading the view does not add a
        // second key handler. The view must be a UserControl, or the cast above throws.
        var shortcutKeyUtil = new NewShortcutKeyUtil();
        shortcutKeyUtil.TagVm = this;
        userControl.KeyDown += shortcutKeyUtil.TagList_KeyDown;
    }

    public override void Determine()
    {
        GlobalCache.RecordUserBehavior(BehaviorUid.TagWin5);

        this.RequestClose();
    }

    #region 刷新数据

    /// <summary>
    /// 刷新显示列表
    /// </summary>
    public async void RefreshData()
    {
        if (!IsLoadedData) return;

        // The selection is kept by Id, so a tag renamed on the server stays selected after the
        // rebuild.
        var selecteIds = new List<int?>(Items.Where(t => t.IsSelected).Select(t => t.Id));
        Items.Clear();
        foreach (var tagNode in await GlobalCache.GetTagListAsync(DataType, false))
        {
            Items.Add(new(this.DataType)
            {
                Id = tagNode.Id,
                Name = tagNode.Name,
                DeleteNodeAction = t => Items.Remove(t),
                IsSelected = selecteIds.Contains(tagNode.Id),
            });
        }

        // 筛选内容
        FilteringContent(this.SearchStr);
    }

    /// <summary>
    /// 筛选内容
    /// </summary>
    /// <param name="str"></param>
    private void FilteringContent(string str)
    {
        // Null, empty or whitespace-only text counts as no search: every row is shown and no
        // new-tag prompt appears.
        var isEmpty = string.IsNullOrWhiteSpace(str);
        this.NewTagText = isEmpty ?
            "" :
            $"{str} 新创建标签";

        foreach (var tagNode in Items)
        {
            var isActive = true;
            // The match is a case-sensitive substring test. For example, the search "ab" shows
            // "abc" and "xab" but hides "Ab".
            if (!isEmpty)
                isActive = tagNode.Name.Contains(str);

            tagNode.IsShow = isActive;

            // 已存在同名标签
            if (string.Equals(tagNode.Name, str))
                this.NewTagText = "";
        }
    }

    #endregion

    #region 公共方法

    /// <summary>
    /// 添加标签
    /// </summary>
    /// <param name="selNode"></param>
    public void AddTag(TagNode selNode)
    {
        // A node that is not in the list, or a null node, gives -1 and nothing is inserted.
        var index = Items.IndexOf(selNode);
        if (index < 0) return;

        // The blank row has no Id and opens in rename mode. It is inserted directly below the
        // clicked row.
        var addNode = new TagNode(this.DataType) { Name = "" };
        addNode.IsRename = true;
        addNode.DeleteNodeAction = t => Items.Remove(t);
        Items.Insert(index + 1, addNode);
    }


    /// <summary>
    /// 添加新建的标签
    /// </summary>
    public async void AddNewTag()
    {
        // The behaviour is recorded before the empty-text check, so it is counted even when no tag
        // is created.
        GlobalCache.RecordUserBehavior(BehaviorUid.TagWin4);
        if (string.IsNullOrWhiteSpace(this.SearchStr)) return;

        WebResult<int?> result;
        // Work tags go to the inspiration API, which takes only the name; every other data type
        // goes to the MyAdd API together with the data type.
        if (this.DataType == DataType.Work)
        {
            // 作品的标签
            result = await ((IInspirationApi)MyAddApi.GetInspirationApi()).
                AddTagAsync(this.SearchStr);
        }
        else
        {
            result = await ((IMyAddApi)MyAddApi.GetMyAddApi()).
                AddTagAsync(this.DataType, this.SearchStr);
        }

        // On failure the dialog shows the search text and the server message, and the list is left
        // unchanged.
        if (!result.IsOk)
        {
            // 弹出消息
            GlobalInfo.Tip.ShowDialog(string.Concat(LanguageManager.GetValue("Pop_AddTagFail"), this.SearchStr,
                    LanguageManager.GetValue("Pop_TagFailSep"), result.msg), LanguageManager.GetValue("Pop_Msg1"));
            return;
        }

        // On success the new-tag prompt is cleared and the new row is appended at the end with the
        // Id returned by the server. The row is not selected, and SearchStr keeps its value.
        this.NewTagText = null;
        Items.Add(new TagNode(this.DataType)
        {
            Id = result.data,
            Name = this.SearchStr,
            DeleteNodeAction = t => Items.Remove(t),
        });
    }

    /// <summary>
    /// 编辑标签
    /// </summary>
    /// <param name="selNode"></param>
    public void EditTag(TagNode selNode)
    {
        // A null node is ignored.
        if (selNode is null) return;
        selNode.IsRename = true;
    }

    /// <summary>
    /// 删除标签
    /// </summary>
    /// <param name="selNode"></param>
    public async void DeleteTag(TagNode selNode)
    {
        // The index is taken before the confirmation dialog and the awaited call, and it is used
        // for RemoveAt once the server succeeds.
        var index = this.Items.IndexOf(selNode);

        if (index < 0) return;

        // 确认删除
        if (!GlobalInfo.Tip.ShowDialog(string.Concat(LanguageManager.GetValue("Pop_DeleteTag1"), selNode.Name,
                    LanguageManager.GetValue("Pop_DeleteTag2")), LanguageManager.GetValue("Pop_Title"), LanguageManager.GetValue("Btn_Ok"), LanguageManager.GetValue("Btn_Cancel"), null))
            return;

        // A blank row added by AddTag and not saved yet has no Id: it is only taken off the list.
        if (!selNode.Id.HasValue)
        {
            this.Items.Remove(selNode);
            return;
        }

        // Work tags are deleted through the inspiration API and other types through the MyAdd API.
        // In both branches the row is removed only when the server reports success.
        if (this.DataType == DataType.Work)
        {
            var result = await ((IInspirationApi)MyAddApi.GetInspirationApi())
                .DeleteTagAsync(selNode.Id.Value);
            if (!result.IsOk)
            {
                // 弹出消息
                GlobalInfo.Tip.ShowDialog(string.Concat(LanguageManager.GetValue("Pop_DeleteTagFail"), selNode.Name,
                        LanguageManager.GetValue("Pop_TagFailSep"), result.msg), LanguageManager.GetValue("Pop_Msg1"));

                return;
            }

            this.Items.RemoveAt(index);
        }
        else
        {
            var result = await ((IMyAddApi)MyAddApi.GetMyAddApi()).
                DeleteTagAsync(selNode.Id.Value);
            if (!result.IsOk)
            {
                // 弹出消息
                GlobalInfo.Tip.ShowDialog(string.Concat(LanguageManager.GetValue("Pop_DeleteTagFail"), selNode.Name,
                        LanguageManager.GetValue("Pop_TagFailSep"), result.msg), LanguageManager.GetValue("Pop_Msg1"));

                return;
            }

            this.Items.RemoveAt(index);
        }
    }

    #endregion

    /// <summary>
    /// 获取选中的标签列表
    /// </summary>
    public List<TagNode> GetSelectedItems()
    {
        // The result includes unsaved rows without an Id. SetFilterParams leaves those rows out.
        return Items.Where(t => t.IsSelected).ToList();
    }


    /// <summary>
    /// 设置筛选参数
    /// </summary>
    /// <param name="paramInfo"></param>
    public void SetFilterParams(object paramInfo)
    {
        // 传递给回调方法的数据
        var cbkParamStr = LanguageManager.GetValue("Msg_All");

        // 列表界面
        var parInfo = paramInfo as LocalManagement.Models.Api.ListParamInfo;
        // Both kinds of parameter object are handled. Each tag field is cleared first, so an empty
        // selection removes any earlier tag filter.
        if (parInfo != null)
            parInfo.TagId = null;

        // 灵感列表界面
        var insParInfo = paramInfo as InspirationListParamInfo;
        if (insParInfo != null)
            insParInfo.TagIds = null;

        // Only selected rows with an Id are used. The HashSet drops duplicate nodes.
        var tagNodes = new HashSet<TagNode>(
            Items.Where(t => t.IsSelected && t.Id.HasValue));
        if (tagNodes.Any())
        {
            // Ids are joined with commas; for example, the Ids 3 and 7 give "3,7".
            if (parInfo != null)
                parInfo.TagId = string.Join(",",
                    tagNodes.Select(t => t.Id));

            if (insParInfo != null)
                insParInfo.TagIds = string.Join(",",
                    tagNodes.Select(t => t.Id));

            // The callback gets the tag names joined the same way, such as "Red,Blue", in place of
            // the "all" text.
            cbkParamStr = string.Join(",",
                tagNodes.Select(t => t.Name));
        }

        ExecuteSelect?.Invoke(this, cbkParamStr);
    }

    #endregion

    #region 窗口操作

    /// <summary>
    /// 选择资源过滤
    /// </summary>
    /// <param name="clickNode"></param>
    public virtual void ResListFilter(TagNode clickNode)
    {
        // The clicked node and its Id are saved before the mode check, so they are kept even when
        // no refresh follows.
        this.ClickTagNode = clickNode;
        this.ClickTagNodeId = clickNode is null ? -1 : clickNode.GetId();

        // In confirm or separator mode a click is only recorded, and the image list is left as it
        // is.
        if (IsShowDetermineBtn || IsShowSeparator)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.TagWin1);
            return;
        }

        // The panel is cast to DataTypeContent, so a panel of another type makes the cast throw. A
        // null panel or a null list content skips the refresh.
        var content = GlobalCache.GetDataTypeContentPanel(this.DataType);
        if (content != null)
        {
            LocalManagement.Interfaces.IImageListContent tab =
                ((LocalManagement.Models.V2.DataTypeContent)content).GetImageListContent();
            if (tab != null)
                tab.RefreshImageList(false);
        }

        // Only clicks on a real node are recorded; select-all passes null and is not counted.
        if (clickNode != null)
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter16);
    }

    /// <summary>
    /// 搜索文本框获得焦点
    /// </summary>
    public void SearchTextBoxGotFocus()
    {
        GlobalCache.RecordUserBehavior(BehaviorUid.TagWin2);
    }

    /// <summary>
    /// 点击窗口顶置
    /// </summary>
    public void ClickTopmost()
    {
        GlobalCache.RecordUserBehavior(BehaviorUid.TagWin6);
    }

    /// <summary>
    /// 点击关闭窗口
    /// </summary>
    public void ClickCloseWindow()
    {
        GlobalCache.RecordUserBehavior(BehaviorUid.TagWin7);
    }

    #endregion

    #region 公共方法

    /// <summary>
    /// 重置值
    /// </summary>
    public void ResetValue()
    {
        // Only the selection is cleared. The image list is not refreshed here, and the callback is
        // told that all items apply.
        Items.ForEachEx(t => t.IsSelected = false);

        if (ExecuteSelect is null) return;
        ExecuteSelect(this, LanguageManager.GetValue("Msg_All"));
    }

    #endregion

    #region 方式

    /// <summary>
    /// 打开标签视图
    /// </summary>
    /// <param name="vm"></param>
    /// <returns></returns>
    public static async Task<bool?> OpenTagView(TagViewModel vm, string style = "")
    {
        // The window is a fixed 380 by 280 and cannot be resized. Its option keys are localized
        // strings read through LanguageManager.
        var listDic = new Dictionary<string, object>
        {
            { LanguageManager.GetValue("Key_WinWidth"), 380 },
            { LanguageManager.GetValue("Key_WinHeight"), 280 },
            { LanguageManager.GetValue("Key_WinResizeMode"), System.Windows.ResizeMode.NoResize },
            { LanguageManager.GetValue("Key_WinStyle"), LanguageManager.GetValue("Str_Win_Generic_Style1") }
        };

        listDic[LanguageManager.GetValue("Key_WinNotMtVm")] = true;
        // An empty style falls back to the default tag view style.
        listDic[LanguageManager.GetValue("Key_ViewStyle")] = string.IsNullOrEmpty(style) ?
            LanguageManager.GetValue("Str_TagView_Style1") :
            style;

        // The dialog returns a nullable bool, and callers act only on true.
        return await WindowUtil.ShowDialogAsync(vm, listDic);
    }

    #endregion

    #region 操作资源标签

    /// <summary>
    /// 修改资源标签
    /// </summary>
    /// <param name="thingInfo"></param>
    /// <returns>Item1：成功与否；Item2：选中标签的集合</returns>
    public static async Task<Tuple<bool, List<TagNode>>> ModifyResTags(ThingInfo thingInfo)
    {
        // The default result is (false, null), returned when permission is denied, the dialog is
        // cancelled or a server call fails.
        var result = Tuple.Create(false, (List<TagNode>)null);
        if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.Edit, true))
            return result;

        // 弹出标签视图
        var tagVM = new TagViewModel(thingInfo.DataType, thingInfo.GetTagNames());
        // Confirm mode stops clicks in the dialog from refreshing the image list.
        tagVM.IsShowDetermineBtn = true;
        var tagTag = await OpenTagView(tagVM, "");
        if (tagTag != true) return result;

        var okList = new List<bool>();
        var msg = "";
        var oldTagNames = new List<string>(TagNode.SplitTagName(thingInfo.ResApiInfo.tagname_list));
        // The old tags are the rows whose names appear in the resource's stored tag name list. A
        // stored name with no row in the list is ignored.
        var oldTags = tagVM.Items.Where(t => oldTagNames.Contains(t.Name)).ToList();
        var selectedTags = tagVM.GetSelectedItems();

        // 添加了标签
        var appAddTags = selectedTags.Where(t => !oldTags.Contains(t)).ToList();
        if (appAddTags.Any())
        {
            var str = TagNode.MergeTagName(appAddTags
                .Select(t => t.Name));

            var addResult = await ((IMyAddApi)MyAddApi.GetMyAddApi()).
                BatchSetResInfoAsync(ResEditType.AppendTags, str, new[] { thingInfo });
            okList.Add(addResult.IsOk);
            msg = addResult.msg;
        }

        // 移除了标签
        if (!okList.Any() || okList.All(t => t))
        {
            var appDelTags = oldTags.Where(t => !selectedTags.Contains(t)).ToList();
            if (appDelTags.Any())
            {
                var str = TagNode.MergeTagName(appDelTags
                    .Select(t => t.Name));

                var delResult = await ((IMyAddApi)MyAddApi.GetMyAddApi()).
                    BatchSetResInfoAsync(ResEditType.RemoveTags, str, new[] { thingInfo });
                okList.Add(delResult.IsOk);
                msg = delResult.msg;
            }
        }

        // An empty okList passes this check, so a dialog confirmed with no changes still reaches
        // the local update. When a call fails, msg holds the message of the last call sent.
        if (!okList.All(t => t))
        {
            // 弹出消息
            GlobalInfo.Tip.ShowDialog(string.Format(LanguageManager.GetValue("Pop_Msg2"), msg), LanguageManager.GetValue("Pop_Msg1"));

            return result;
        }

        // After success, the resource's stored tag list is replaced by the full selection rather
        // than patched.
        var tagNames = TagNode.MergeTagName(selectedTags.Select(t => t.Name));
        thingInfo.ResApiInfo.tagname_list = tagNames;

        // Only a local resource that has a source file also gets its detail record and database
        // row updated.
        if (thingInfo.IsLocalResAndHaveSourceFile())
        {
            // 本地资源
            ((LocalResBase)thingInfo.ResDetailInfo).TagNameList = tagNames;
            await MyAddDbUtil.ModifyRes(new[] { thingInfo });
        }

        return Tuple.Create(true, selectedTags);
    }

    #endregion

    #region 批量操作资源标签

    /// <summary>
    /// 批量修改资源标签
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="thingInfos"></param>
    public static async Task BatchModifyResTags(DataType dataType, List<ThingInfo> thingInfos)
    {
        if (!PermissionUtil.IsCanOperate(dataType, OperateType.Edit, true)) return;

        // 弹出标签视图
        var tagVM = new TagsViewModel(dataType, thingInfos.ToArray());
        // TagsViewModel is passed to OpenTagView, which takes a TagViewModel. Its IsAddOperate
        // value decides whether the selected tags are appended or removed.
        var tagTag = await OpenTagView(tagVM, LanguageManager.GetValue("Str_TagsView_Style"));
        if (tagTag != true) return;

        var selectedTags = tagVM.GetSelectedItems();
        // An empty selection sends nothing to the server.
        if (!selectedTags.Any()) return;

        var tagName = TagNode.MergeTagName(selectedTags
            .Select(t => t.Name));
        var editType = tagVM.IsAddOperate ?
            ResEditType.AppendTags : ResEditType.RemoveTags;

        // 将资源设置为当前标签
        var result = await ((IMyAddApi)MyAddApi.GetMyAddApi()).
            BatchSetResInfoAsync(editType, tagName, thingInfos.ToArray());

        if (!result.IsOk)
        {
            // 弹出消息
            GlobalInfo.Tip.ShowDialog(string.Format(LanguageManager.GetValue("Pop_Msg2"), result.msg), LanguageManager.GetValue("Pop_Msg1"));

            return;
        }

        // 本地修改标签
        foreach (var thingInfo in thingInfos)
        {
            // Each resource's tag set is updated in memory to match the server change. For
            // example, {A, B} with the selection {B, C} becomes {A, B, C} when adding, or {A} when
            // removing.
            var tagNames = new HashSet<string>(thingInfo.GetTagNames());
            if (tagVM.IsAddOperate)
                tagNames.AddRange(selectedTags.Select(t => t.Name));
            else
                selectedTags.ForEachEx(t => tagNames.Remove(t.Name));

            var str = TagNode.MergeTagName(tagNames);
            thingInfo.ResApiInfo.tagname_list = str;

            // Only local resources with a source file are written to the local database, one
            // resource per call.
            if (!thingInfo.IsLocalResAndHaveSourceFile()) continue;

            ((LocalResBase)thingInfo.ResDetailInfo).TagNameList = str;
            await MyAddDbUtil.ModifyRes(new[] { thingInfo });
        }
    }

    /// <summary>
    /// 批量修改灵感标签
    /// </summary>
    /// <param name="inspirationInfos"></param>
    /// <returns></returns>
    public static async Task BatchModifyInspirationTags(List<InspirationInfo> inspirationInfos)
    {
        // Inspiration works use the Work data type for both the permission check and the tag view.
        if (!PermissionUtil.IsCanOperate(DataType.Work, OperateType.Edit, true)) return;

        // 弹出标签视图
        var tagVM = new TagsViewModel(DataType.Work,
            inspirationInfos.ToArray());
        var tagTag = await OpenTagView(tagVM, LanguageManager.GetValue("Str_TagsView_Style"));
        if (tagTag != true) return;

        var selectedTags = tagVM.GetSelectedItems();
        if (!selectedTags.Any()) return;

        var tagName = TagNode.MergeTagName(selectedTags
            .Select(t => t.Name));
        var inspirationEditType = tagVM.IsAddOperate ?
            InspirationEditType.AppendTags : InspirationEditType.RemoveTags;

        // 将作品设置为当前标签
        var result = await ((IInspirationApi)MyAddApi.GetInspirationApi()).
            BatchSetResInfoAsync(inspirationEditType,
            tagName,
            inspirationInfos.ToArray());

        if (!result.IsOk)
        {
            // 弹出消息
            GlobalInfo.Tip.ShowDialog(string.Format(LanguageManager.GetValue("Pop_Msg2"), result.msg), LanguageManager.GetValue("Pop_Msg1"));

            return;
        }

        // 本地修改标签
        foreach (var inspirationInfo in inspirationInfos)
        {
            var tagNames = new HashSet<string>(inspirationInfo.GetTagNames());
            if (tagVM.IsAddOperate)
                tagNames.AddRange(selectedTags.Select(t => t.Name));
            else
                selectedTags.ForEachEx(t => tagNames.Remove(t.Name));

            // Only the in-memory API record is updated here, and no local database is written.
            inspirationInfo.ApiInfo.tags = TagNode.MergeTagName(tagNames);
        }
    }

    #endregion
}
