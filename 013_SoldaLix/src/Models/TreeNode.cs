/*
 * A tree node model for classification entries of one DataType. Name, IsSelected, IsRename,
 * IsExpanded and Children raise change notifications through Set, while the other properties are
 * plain. Both public constructors chain to the private one, which wires EndRename. When renaming
 * ends on a node that has no Id yet, that handler saves the node through
 * LiuYunKuUtil.AddNewClassify. If the name is empty or the save fails, the handler removes the
 * node again, either from its parent's Children or through the DeleteRootNode callback for a root
 * node.
 */
using SoldaLix.Enums;
using SoldaLix.Models;
using SoldaLix.Utils;
using SoldaLix.Views;
using System;
using System.Collections.ObjectModel;

namespace SoldaLix.Models
{
    /// <summary>
    /// 列表
    /// </summary>
    public class TreeNode : NotifyBase
    {
        private DataType _DataType;
        private int? _Id;
        private int? _ParentId;
        private TreeNode _Parent;
        private bool _IsDefaultNode;
        private string _Name;
        private bool _IsSelected;
        private bool _IsRename;
        private bool _IsExpanded;
        private ObservableCollection<TreeNode> _Children;
        private Action<string> _EndRename;
        private Action<TreeNode> _DeleteRootNode;

        private TreeNode()
        {
            // Nodes that already have an Id return at once, so this handler only commits new,
            // unsaved nodes.
            EndRename += async c =>
            {
                if (Id.HasValue) { return; }
                var newName = c;
                // An empty name cancels creation. A root node has no owning collection here, so
                // its removal relies on whoever set DeleteRootNode.
                if (string.IsNullOrEmpty(newName))
                {
                    if (Parent != null)
                    {
                        Parent.Children.Remove(this);
                    }
                    else
                    {
                        DeleteRootNode?.Invoke(this);
                    }
                    return;
                }
                // Root nodes send -1. Convert.ToInt32 on a boxed null gives 0, so a parent without
                // an Id sends 0.
                var classifyId = Parent != null ? Convert.ToInt32(Parent.Id) : -1;
                var response = await LiuYunKuUtil.AddNewClassify(DataType, newName, classifyId);
                // Any result other than -1 becomes the node's Id, which makes later EndRename
                // calls return early.
                if (response != -1)
                {
                    Id = response;
                    Name = newName;
                }
                else
                {
                    // On failure the dialog is shown first, and then the node is removed in the
                    // same way as for an empty name.
                    MainMessageBox.ShowDialog("重命名失败！", "提示");
                    if (Parent == null)
                    {
                        DeleteRootNode?.Invoke(this);
                    }
                    else
                    {
                        Parent.Children.Remove(this);
                    }
                    return;
                }
            };
            // This runs after the handler is attached, so every node starts with an empty,
            // non-null Children collection.
            Children = new ObservableCollection<TreeNode>();
        }

        public TreeNode(DataType dataType, int? classifyId, string name, int? parentId) : this()
        {
            DataType = dataType;
            Name = name;
            Id = classifyId;
            ParentId = parentId;
        }

        /// <summary>
        /// Only this constructor sets Parent. Nodes built with the other constructor are treated as
        /// roots by EndRename.
        /// </summary>
        public TreeNode(DataType dataType, int? classifyId, string name, int? parentId, TreeNode parent) : this()
        {
            DataType = dataType;
            Name = name;
            Id = classifyId;
            ParentId = parentId;
            Parent = parent;
        }

        public DataType DataType { get => _DataType; set => _DataType = value; }
        public int? Id { get => _Id; set => _Id = value; }
        public int? ParentId { get => _ParentId; set => _ParentId = value; }
        public TreeNode Parent { get => _Parent; set => _Parent = value; }
        public bool IsDefaultNode { get => _IsDefaultNode; set => _IsDefaultNode = value; }
        public string Name { get => _Name; set => Set(nameof(Name), ref _Name, value); }
        public bool IsSelected { get => _IsSelected; set => Set(nameof(IsSelected), ref _IsSelected, value); }
        public bool IsRename { get => _IsRename; set => Set(nameof(IsRename), ref _IsRename, value); }
        public bool IsExpanded { get => _IsExpanded; set => Set(nameof(IsExpanded), ref _IsExpanded, value); }
        public ObservableCollection<TreeNode> Children { get => _Children; set => Set(nameof(Children), ref _Children, value); }
        /// <summary>
        /// Assigning EndRename replaces the handler wired in the private constructor, while += adds
        /// to it.
        /// </summary>
        public Action<string> EndRename { get => _EndRename; set => _EndRename = value; }
        public Action<TreeNode> DeleteRootNode { get => _DeleteRootNode; set => _DeleteRootNode = value; }
    }
}
