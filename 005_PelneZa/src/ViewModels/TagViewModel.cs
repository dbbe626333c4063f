/*
 * Backs a tag picker dialog for one DataType. Once the view loads, it fetches that type's tags
 * from RequestManager and marks as selected those matching the comma-separated TagIds string,
 * where -1 sets IsSelectAll. The user can add, rename and delete tags on the server, and Items
 * follows each successful result. On Determine, the selected nodes go to SelectedAction and local
 * tags are saved before the dialog closes. OpenTagView is the static entry that shows it modally.
 */
using Caliburn.Micro;
using PelneZa.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa.ViewModels
{
    public class TagViewModel : ScreenEx
    {
        private DataType dataType;
        /// <summary>
        /// Comma-separated entries, each a numeric tag id, -1 for select-all, or a tag name.
        /// </summary>
        private string tagIds;
        /// <summary>
        /// Receives the chosen nodes when the dialog is confirmed.
        /// </summary>
        private Action<IEnumerable<TagNode>> selectedAction;
        private string searchStr;
        private string newTagText;
        private bool isSelectAll;
        private ObservableCollection<TagNode> items;
        private TagNode selectedItem;
        private bool isShowDetermineBtn;

        public TagViewModel()
        {
        }

        public TagViewModel(DataType dataType, string tags)
        {
            DataType = dataType;
            TagIds = tags;
        }

        public DataType DataType { get => dataType; set => dataType = value; }
        public string TagIds { get => tagIds; set => tagIds = value; }
        public Action<IEnumerable<TagNode>> SelectedAction { get => selectedAction; set => selectedAction = value; }
        public string SearchStr { get => searchStr; set => searchStr = value; }
        public string NewTagText { get => newTagText; set => newTagText = value; }
        public bool IsSelectAll { get => isSelectAll; set => isSelectAll = value; }
        public ObservableCollection<TagNode> Items { get => items; set => items = value; }
        public TagNode SelectedItem { get => selectedItem; set => selectedItem = value; }
        public bool IsShowDetermineBtn { get => isShowDetermineBtn; set => isShowDetermineBtn = value; }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // InitData is async void, so Items stays unset until the tag request returns.
            InitData();
        }

        public async void InitData()
        {
            var retData = await RequestManager.GetTagsByDataType(dataType);
            if (retData.IsOk)
            {
                List<int> referedTagIds = new List<int>();
                // Example: "3,-1,Work" adds 3 to referedTagIds and sets IsSelectAll for -1. It
                // skips "Work" because it is not an int, and the name check below matches it
                // instead.
                string[] tagIdArr = tagIds.Split(',');
                foreach (var tagIdStr in tagIdArr)
                {
                    int tagIdInt = 0;
                    if (int.TryParse(tagIdStr, out tagIdInt))
                    {
                        if (tagIdInt == -1)
                        {
                            IsSelectAll = true;
                        }
                        else
                        {
                            referedTagIds.Add(tagIdInt);
                        }
                    }
                }
                List<TagNode> tags = new List<TagNode>();
                foreach (var tagInfo in retData.Data)
                {
                    var newNode = new TagNode(dataType, tagInfo.TagId, tagInfo.TagName)
                    {
                        // The resource detail page hands in tag names, not ids.
                        IsSelected = referedTagIds.Contains(tagInfo.TagId) || tagIdArr.Contains(tagInfo.TagName)
                    };
                    tags.Add(newNode);
                }
                // Items is replaced only on success, so a failed request leaves it as it was.
                Items = new ObservableCollection<TagNode>(tags);
            }
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        private void OnNewTagTextChanged(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                // Null and empty text both give an empty SearchStr.
                SearchStr = "";
            }
            else
            {
                SearchStr = text;
            }
        }

        public void AddTag(TagNode selNode)
        {
            if (selNode.IsSelected)
            {
                // A selected clicked node appends the first item's id and clears every node.
                // Otherwise the clicked node's own id is appended. Either way TagIds only grows
                // here.
                TagIds = $"{ TagIds },{ Items[0].Id }";
                foreach (var t in Items)
                {
                    t.IsSelected = false;
                }
            }
            else
            {
                TagIds = $"{ TagIds },{ selNode.Id }";
            }
        }

        public async void AddNewTag()
        {
            if (!string.IsNullOrEmpty(NewTagText))
            {
                // A null or empty NewTagText sends nothing.
                var retData = await RequestManager.AddTag(DataType, NewTagText);
                if (retData.IsOk && retData.Data != null)
                {
                    var newTagNode = new TagNode(DataType, retData.Data.TagId, retData.Data.TagName);
                    newTagNode.IsSelected = false;
                    // The node is added unselected, and the input cleared, only when the server
                    // returns tag data.
                    Items.Add(newTagNode);
                    NewTagText = "";
                }
            }
        }

        public void EditTag(TagNode selNode)
        {
            // 进入改名状态；改名结束时由节点的 EndRename 提交
            selNode.IsRename = true;
        }

        public async void DeleteTag(TagNode selNode)
        {
            // Deletion goes ahead only while some node with an id other than -1 is selected, and
            // then only after the user confirms.
            if (Items.Any(t => t.IsSelected && t.Id != -1))
            {
                var res = await GlobalInfo.MsgConfirm($"您尝试删除{ selNode.Name }", "注意");
                if (res)
                {
                    // The clone keeps the old name so it can be restored if the server rejects the
                    // delete. Meanwhile the placeholder name shows the delete is in progress.
                    var tempClick = selNode.Clone();
                    selNode.Name = "正在删除";
                    var retData = await RequestManager.DeleteTag(selNode);
                    if (retData.IsOk)
                    {
                        Items.Remove(selNode);
                        if (selNode.IsSelected)
                        {
                            // When the removed node was selected, the first remaining item is
                            // passed to AddTag.
                            AddTag(Items[0]);
                        }
                    }
                    else
                    {
                        selNode.Name = tempClick.Name;
                    }
                }
            }
        }

        public List<TagNode> GetSelectedItems()
        {
            // If the first item is selected, only selected nodes with Id -1 are returned.
            // Otherwise only selected nodes with positive ids are returned, so 0 and other
            // negative ids never are.
            if (Items[0].IsSelected)
            { 
                return Items.Where(t => t.IsSelected && t.Id == -1).ToList();
            }
            else
            {
                return  Items.Where(t => t.IsSelected && t.Id > 0).ToList();
            }
        }

        public static async Task<bool?> OpenTagView(TagViewModel vm, string style = "")
        {
            // Shows vm modally with manual sizing, centred on its owner. It returns the dialog
            // outcome, which may be null.
            var ret = await WindowUtil.ShowDialogAsync(vm, new Dictionary<string, object> { { "SizeToContent", SizeToContent.Manual }, { "WindowStartupLocation", WindowStartupLocation.CenterOwner } });
            return ret;
        }

        /// <summary>
        /// 确定按钮：交出所选标签后以确定关闭
        /// </summary>
        public override void Determine()
        {
            // SureSelect is not awaited, but SelectedAction runs before its first await. So the
            // callback has the selection before base.Determine closes the dialog, while the save
            // may finish later.
            SureSelect();
            base.Determine();
        }

        public async void SureSelect()
        {
            var tagList = GetSelectedItems();
            SelectedAction?.Invoke(tagList);
            await GlobalData.SaveLocalTag();
        }
    }
}
