/*
 * Models one renderer entry of a given data type as an editable, renameable node. A caller
 * finishes an edit by invoking EndRename with the typed text. The constructor wires EndRename to
 * RenameAsync, which either renames a saved node or creates an unsaved one through MyAddApi.
 * DeleteNodeAction must be supplied by the owner so that a cancelled or failed new node can remove
 * itself. Name, IsShow, IsSelected and IsRename are assigned through NotifyBase's Set, while the
 * other properties are plain fields.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Apis.MyAdd;
using System;

namespace LocalManagement.Models
{
    public class RendererNode : NotifyBase, IRenameNode
    {
        #region 私有字段

        /// <summary>
        /// A null id marks a node that has not yet been saved on the server, and RenameAsync
        /// branches on it.
        /// </summary>
        private int? id;
        private readonly DataType dataType;
        private bool isSystemRenderer;
        private string simpleName;
        private string fullName;
        private Action<string> endRename;
        private Action<RendererNode> deleteNodeAction;
        private string name;
        private bool isShow;
        private bool isSelected;
        private bool isRename;

        #endregion

        #region 公开属性

        /// <summary>
        /// Id
        /// </summary>
        public int? Id { get => id; set => id = value; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType => dataType;
        /// <summary>
        /// 是否为系统渲染器
        /// </summary>
        public bool IsSystemRenderer
        {
            get => isSystemRenderer;
            set => isSystemRenderer = value;
        }
        /// <summary>
        /// 简称
        /// </summary>
        public string SimpleName
        {
            get => simpleName;
            set => simpleName = value;
        }
        /// <summary>
        /// 全称
        /// </summary>
        public string FullName
        {
            get => fullName;
            set => fullName = value;
        }
        /// <summary>
        /// 结束重命名操作
        /// </summary>
        public Action<string> EndRename { get => endRename; set => endRename = value; }
        /// <summary>
        /// 删除节点操作
        /// </summary>
        public Action<RendererNode> DeleteNodeAction { get => deleteNodeAction; set => deleteNodeAction = value; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get => name; set => Set(ref name, value); }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get => isShow; set => Set(ref isShow, value); }
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        /// <summary>
        /// 是否为重命名状态
        /// </summary>
        public bool IsRename { get => isRename; set => Set(ref isRename, value); }

        #endregion

        #region 构造方法

        public RendererNode(DataType dataType)
        {
            this.dataType = dataType;

            // EndRename is publicly settable, so replacing it skips the API calls in RenameAsync.
            EndRename = RenameAsync;

            IsShow = true;
        }
        /// <summary>
        /// Passing a null id builds an unsaved node whose first completed rename adds it to the
        /// server.
        /// </summary>
        public RendererNode(DataType dataType, int? id, string name) : this(dataType)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>
        /// 真正的重命名方法
        /// </summary>
        /// <param name="newName">新的名称</param>
        private async void RenameAsync(string newName)
        {
            // Saved nodes are renamed in place, while unsaved nodes are created by their first
            // name.
            if (Id.HasValue)
            {
                // For a saved node, an empty name or an unchanged name is ignored, so the existing
                // name stays and no request is sent.
                if (string.IsNullOrEmpty(newName))
                {
                    return;
                }

                if (Name == newName)
                {
                    return;
                }

                // GetId is only reached here when Id has a value, so -1 is never sent. Name
                // changes only after the server reports success.
                var r = await MyAddApi.GetMyAddApi().EditRendererAsync(GetId(), newName);
                if (r.IsOk)
                {
                    Name = newName;
                }
                else
                {
                    GlobalInfo.Tip.ShowCenterTip($"重命名失败{r.msg}");
                }
            }
            else
            {
                // An empty name on an unsaved node cancels creation, and the node asks its owner
                // to remove it. Nothing happens if DeleteNodeAction is unset.
                if (string.IsNullOrEmpty(newName))
                {
                    DeleteNodeAction?.Invoke(this);
                    return;
                }

                var r = await MyAddApi.GetMyAddApi().AddRendererAsync(DataType, newName);
                if (r.IsOk)
                {
                    // The server-assigned id from r.data turns this into a saved node, so later
                    // renames take the edit branch.
                    Id = r.data;
                    Name = newName;
                }
                else
                {
                    GlobalInfo.Tip.ShowCenterTip($"新增失败{r.msg}");
                    // A failed add also removes the node, so no unsaved entry is left behind.
                    DeleteNodeAction?.Invoke(this);
                }
            }
        }

        #endregion

        #region 公开方法

        /// <summary>
        /// 获取Id，小心因null出现一堆莫名其妙的问题
        /// </summary>
        public int GetId()
        {
            // A null Id maps to -1, so a node created with no id returns -1.
            return Id == null ? -1 : Id.Value;
        }

        #endregion
    }
}
