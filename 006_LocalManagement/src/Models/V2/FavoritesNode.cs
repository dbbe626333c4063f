/*
 * Represents one favorites category as a bindable node built from a FavoritesInfo record, with
 * flags for selection, renaming, visibility and search. The owner supplies callbacks to delete the
 * node and to react when it is selected. When a rename ends, the node either creates the category
 * through MyAddApi (if it has no Id yet) or renames the existing one. Selection can be changed
 * without triggering the selection callback through SetNodeIsSelect.
 */
using System;
using System.Threading.Tasks;

using PelneZa;

using LocalManagement.Models.V2.Api;
using LocalManagement.Interfaces;
using LocalManagement.ViewModels;
using LocalManagement.Apis.MyAdd;

namespace LocalManagement.Models.V2
{
    public class FavoritesNode : NotifyBase
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        private readonly DataType dataType;
        /// <summary>
        /// Copies tag id, name, count and default flag from info. EndRename is wired to OnEndRename
        /// here, so a rename ends in a server call unless a caller replaces it.
        /// </summary>
        public FavoritesNode(DataType dataType, FavoritesInfo info,Action<FavoritesNode> deleteNode = null, Action<FavoritesNode> selNodeAction = null)
        {
            this.dataType = dataType;
            Id = info.tag_id;
            Name = info.tag_name;
            Count = info.fav_count;
            IsDefaultNode = info.is_default;
            DeleteNode = deleteNode;
            SelNodeAction = selNodeAction;
            EndRename = OnEndRename;
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType => dataType;

        /// <summary>
        /// 是否为默认节点
        /// </summary>
        private bool isDefaultNode;
        /// <summary>
        /// Assigns the field directly without Set, as Id and Count also do.
        /// </summary>
        public bool IsDefaultNode { get => isDefaultNode; set { isDefaultNode = value; } }

        /// <summary>
        /// 结束重命名
        /// </summary>
        public Action<string> EndRename { get; set; }
        /// <summary>
        /// 删除节点
        /// </summary>
        public Action<FavoritesNode> DeleteNode { get; set; }
        /// <summary>
        /// 选择当前节点
        /// </summary>
        public Action<FavoritesNode> SelNodeAction { get; set; }

        /// <summary>
        /// 节点Id
        /// </summary>
        private int? id;
        public int? Id { get => id; set { id = value; } }

        /// <summary>
        /// 节点名称
        /// </summary>
        private string name;
        public string Name { get => name; set { Set(ref name, value); } }

        /// <summary>
        /// 是否已选中
        /// </summary>
        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                base.Set(ref isSelected, value);
                // The callback runs only when the node becomes selected and sldIsExec is true.
                // Deselecting never invokes it.
                if (IsSelected && sldIsExec)
                    SelNodeAction?.Invoke(this);
            }
        }
        
        /// <summary>
        /// 是否处于重命名状态
        /// </summary>
        private bool isRename;
        public bool IsRename { get => isRename; set { Set(ref isRename, value); } }

        /// <summary>
        /// 节点计数
        /// </summary>
        private int count;
        public int Count { get => count; set { count = value; } }

        /// <summary>
        /// 是否显示
        /// </summary>
        private bool isShow = true;
        /// <summary>
        /// IsShow and IsSearching both pass "ShowVisibility" as the extra argument to Set.
        /// </summary>
        public bool IsShow { get => isShow; set { Set(ref isShow, value, "ShowVisibility"); } }

        /// <summary>
        /// 是否正在搜索
        /// </summary>
        private bool isSearching = false;
        public bool IsSearching { get => isSearching; set { Set(ref isSearching, value, "ShowVisibility"); } }

        /// <summary>
        /// 重命名节点
        /// </summary>
        /// <param name="e"></param>
        private async void OnEndRename(string e)
        {
            string newName = e;
            // A null Id marks a node that has no category on the server yet. Leaving its name
            // empty discards the node through DeleteNode.
            if (Id == null)
            {
                if (string.IsNullOrEmpty(newName))
                {
                    DeleteNode?.Invoke(this);
                    return;
                }
                // On success, the returned tag_id becomes the Id. Setting IsSelected then fires
                // SelNodeAction if sldIsExec is true.
                var ret = await Task.Run(() => MyAddApi.GetCollectApi().AddClassifyAsync(DataType, newName));
                if (ret.IsOk)
                {
                    var newInfo = ret.data;
                    Id = newInfo.tag_id;
                    Name = newName;
                    IsSelected = true;
                    return;
                }
                // When creation fails, a tip shows the API message (or a placeholder if it is
                // null) and the unsaved node is removed.
                GlobalInfo.Tip.ShowCenterTip("处理失败" + $"{ret.msg ?? @"<未知信息>"}");
                DeleteNode?.Invoke(this);
                return;
            }
            // For an existing category, a blank or unchanged name returns without an API call and
            // keeps the old name.
            if (string.IsNullOrWhiteSpace(newName))
                return;
            if (Name == newName)
                return;
            // Id is non-null on this path, so the -1 fallback is not reached.
            var ret2 = await MyAddApi.GetCollectApi().ModifyClassifyNameAsync(Id ?? -1, newName);
            if (ret2.IsOk)
            {
                Name = newName;
                return;
            }
            GlobalInfo.Tip.ShowCenterTip("处理失败" + $"{ret2.msg ?? @"<未知信息>"}");
        }

        /// <summary>
        /// 设置当前节点命令
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isExecAction"></param>
        public void SetNodeIsSelect(bool value, bool isExecAction)
        {
            // The flag is set only for this one assignment and then restored to true. For example,
            // SetNodeIsSelect(true, false) selects the node without calling SelNodeAction.
            sldIsExec = isExecAction;
            IsSelected = value;
            sldIsExec = true;
        }

        /// <summary>
        /// 获取Id值
        /// </summary>
        /// <returns></returns>
        public int GetId()
        {
            // Returns -1 for a node that has not been created on the server.
            var id = Id;
            if (id == null)
                return -1;
            return (int)Id;
        }

        /// <summary>
        /// 处理节点已选择事件
        /// </summary>
        private bool sldIsExec = true;
    }
}
