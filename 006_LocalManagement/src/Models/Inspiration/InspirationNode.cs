/*
 * Models one node of a tree of inspiration classifications for a WPF view. Each node holds its
 * children in an observable collection, a link to its parent, and display flags and counts, most
 * of them raised through NotifyBase.Set. The EndRename delegate built in the constructor finishes
 * a rename: for a node with no Id it creates the classification on the server and then asks the
 * server to place it beside a neighbouring node; for a node with an Id it renames it on the
 * server. Removing a top-level node and reacting to selection are handed to callbacks the owner
 * passes in, and SetNodeIsSelect lets the owner change selection without running the selection
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models.Api;

namespace LocalManagement.Models.Inspiration
{
    /// <summary>
    /// 灵感节点
    /// </summary>
    public class InspirationNode : NotifyBase
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        private DataType _dataType;

        /// <summary>
        /// 分类模式排序
        /// </summary>
        private int _sort;

        /// <summary>
        /// 数据Id
        /// </summary>
        private int? _id;

        /// <summary>
        /// 是否是默认分类结点
        /// </summary>
        private bool _isDefaultNode;

        /// <summary>
        /// 父级Id
        /// </summary>
        private int? _parentId;

        /// <summary>
        /// 父级
        /// </summary>
        private InspirationNode _parent;

        /// <summary>
        /// 是否要显示展开按钮
        /// </summary>
        private bool _isShowFoldBtn;

        /// <summary>
        /// 是否正在重命名
        /// </summary>
        private bool _isRename;
        /// <summary>
        /// Gate for the selection callback in IsSelected; it is true except while SetNodeIsSelect
        /// is assigning IsSelected with isExecAction false.
        /// </summary>
        private bool _isExecAction = true;

        /// <summary>
        /// 是否要显示该项
        /// </summary>
        private bool _isShow = true;

        /// <summary>
        /// 是否正在搜索
        /// </summary>
        private bool _isSearching;

        /// <summary>
        /// 数量
        /// </summary>
        private int _count;

        /// <summary>
        /// 自己的数量
        /// </summary>
        private int _selfCount;

        /// <summary>
        /// 资源数量 比如文件 图片...
        /// </summary>
        private int _resCount;

        /// <summary>
        /// 是否是第一层结点
        /// </summary>
        private bool _isFirstFloorNode;

        /// <summary>
        /// 是否是最后一个子节点
        /// </summary>
        private bool _isLastChildNode;

        /// <summary>
        /// 子节点
        /// </summary>
        private ObservableCollection<InspirationNode> _children;

        /// <summary>
        /// 结束重命名
        /// </summary>
        private Action<string> _endRename;

        /// <summary>
        /// 删除根级节点
        /// </summary>
        private Action<InspirationNode> _deleteRootNode;

        /// <summary>
        /// 选中Action
        /// </summary>
        private Action<InspirationNode> _selNodeAction;

        /// <summary>
        /// Shared by the public constructor through this(), so every node gets the children handler
        /// and the EndRename logic.
        /// </summary>
        private InspirationNode()
        {
            //初始化子节点集合
            Children = new ObservableCollection<InspirationNode>();
            // Recomputes the last-child flag after every change to Children: all flags are
            // cleared, then the last one is set. Example: children A and B, then C is added; A and
            // B become false and C becomes true. When the collection becomes empty, no flag is
            // touched.
            Children.CollectionChanged += (sender, args) =>
            {
                if (Children.Any())
                {
                    Children.ForEachEx(t => { t.IsLastChildNode = false; });
                    Children.Last().IsLastChildNode = true;
                }
            };

            //默认数据类型是分类
            DataType = DataType.Classify;

            // The lambda is async but stored as Action<string>, so callers cannot await it and it
            // returns to them at its first await. A null Id marks a node that does not exist on
            // the server yet.
            EndRename = async newName =>
            {
                var node = this;

                //新建的节点
                if (node.Id == null)
                {
                    //名称为空 就删除该节点
                    if (string.IsNullOrEmpty(newName))
                    {
                        // Creation is cancelled. A child leaves its parent's Children, which also
                        // reruns the last-child update. A top-level node has no collection here,
                        // so the owner's DeleteRootNode callback must remove it.
                        if (node.Parent != null)
                            node.Parent.Children.Remove(node);
                        else
                            node.DeleteRootNode?.Invoke(node);
                        return;
                    }

                    // The parent's Id is passed as the parent classification, or null for a
                    // top-level node.
                    var addResult = await MyAddApi.GetInspirationApi().AddClassifyAsync(newName, node.Parent?.Id);
                    if (!addResult.IsOk)
                    {
                        // The server message is shown if present, otherwise the fixed fallback
                        // text. The node is then discarded the same way as an empty name.
                        GlobalInfo.Tip.ShowCenterTip(addResult.msg ?? "操作失败");

                        //创建失败 删除节点
                        if (node.Parent == null)
                            node.DeleteRootNode?.Invoke(node);
                        else
                            node.Parent.Children.Remove(node);
                        return;
                    }

                    // The server-assigned id is stored before IsSelected is set, so the selection
                    // callback already sees the real Id.
                    node.Id = addResult.data.class_id;
                    node.Name = newName;
                    node.IsSelected = true;

                    //移动节点
                    int sourceClassifyId = node.Id.ToInt32();
                    int destClassifyId = 0;
                    int nearNodeId = 0;
                    string destDirName = "";

                    //有前一个节点 插到该节点旁边
                    var prevNode = node.PreviousNode;
                    // PreviousNode is set by the owner. If it is present, the new node goes next
                    // to it with mode "name", using that node's parent Id as the destination. If
                    // not, the first other sibling is the reference, with mode "act".
                    if (prevNode != null)
                    {
                        destClassifyId = (prevNode.Parent?.Id).ToInt32();
                        nearNodeId = prevNode.Id.ToInt32();
                        destDirName = "name";
                    }
                    else
                    {
                        //找到父节点下的其他节点
                        var item = node.Parent?.Children.FirstOrDefault(NotIsEqsId);
                        if (item != null)
                        {
                            destClassifyId = (item.Parent?.Id).ToInt32();
                            nearNodeId = item.Id.ToInt32();
                            destDirName = "act";
                        }
                    }

                    //没有可参照的节点 就不移动节点
                    if (string.IsNullOrEmpty(destDirName))
                        return;

                    // The node's Id, name and selection are already updated locally before this
                    // request runs.
                    await MyAddApi.GetInspirationApi()
                        .MoveClassifyAsync(sourceClassifyId, destClassifyId, nearNodeId, destDirName);
                    return;
                }

                //名称为空 什么也不做
                if (string.IsNullOrWhiteSpace(newName))
                    return;

                //如果名称没改变 什么也不做
                if (node.Name == newName)
                    return;

                //重命名
                var modifyResult = await MyAddApi.GetInspirationApi()
                    .ModifyClassifyNameAsync(node.Id.ToInt32(), newName);
                // On failure Name is left as it was, so the view keeps the old name.
                if (!modifyResult.IsOk)
                {
                    GlobalInfo.Tip.ShowCenterTip(modifyResult.msg ?? "操作失败");
                    return;
                }

                node.Name = newName;
            };
        }

        /// <summary>
        /// Parent is only recorded here. The caller must still add the node to the parent's
        /// Children for it to appear and take part in the last-child update.
        /// </summary>
        public InspirationNode(string name, int? id = null, InspirationNode parent = null,
            Action<InspirationNode> deleteRootNode = null, Action<InspirationNode> selNodeAction = null)
            : this()
        {
            Name = name;
            Id = id;
            Parent = parent;
            DeleteRootNode = deleteRootNode;
            SelNodeAction = selNodeAction;
        }

        /// <summary>
        /// 创建默认节点
        /// </summary>
        /// <param name="selNodeAction"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static InspirationNode CreateDefaultNode(Action<InspirationNode> selNodeAction = null, int id = -1)
        {
            // The default node's DeleteRootNode callback only shows a tip and does not remove the
            // node.
            Action<InspirationNode> onDeleteRootNode = (node) =>
            {
                GlobalInfo.Tip.ShowCenterTip("提示");
            };
            // The default node is top-level and flagged IsDefaultNode. Its id is -1 unless the
            // caller passes another.
            return new InspirationNode("48478", id, null, onDeleteRootNode, selNodeAction)
            {
                IsDefaultNode = true,
                IsFirstFloorNode = true
            };
        }

        #region 属性

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType
        {
            get => _dataType;
            // DataType, Sort, Id, IsDefaultNode, Parent, IsShowFoldBtn and PreviousNode write
            // their fields directly rather than through Set.
            set
            {
                _dataType = value;
            }
        }

        /// <summary>
        /// 分类模式排序
        /// </summary>
        public int Sort
        {
            get => _sort;
            set
            {
                _sort = value;
            }
        }

        /// <summary>
        /// 数据Id
        /// </summary>
        public int? Id
        {
            get => _id;
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 是否是默认分类结点
        /// </summary>
        public bool IsDefaultNode
        {
            get => _isDefaultNode;
            set
            {
                _isDefaultNode = value;
            }
        }

        /// <summary>
        /// 父级Id
        /// </summary>
        public int? ParentId
        {
            get => _parentId;
            set => _parentId = value;
        }

        /// <summary>
        /// 父级
        /// </summary>
        public InspirationNode Parent
        {
            get => _parent;
            set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// 要显示展开按钮
        /// </summary>
        public bool IsShowFoldBtn
        {
            get => _isShowFoldBtn;
            set
            {
                _isShowFoldBtn = value;
            }
        }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                Set(ref _name, value);
            }
        }
        private string _name;

        /// <summary>
        /// 是否是选中状态
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The value is stored first. SelNodeAction then runs only if the gate is open, a
                // callback exists and the node is now selected, so deselecting never calls it.
                Set(ref _isSelected, value);
                if (!_isExecAction)
                    return;
                if (SelNodeAction == null)
                    return;
                if (IsSelected == false)
                    return;
                SelNodeAction(this);
            }
        }
        private bool _isSelected;

        /// <summary>
        /// 是否正在重命名
        /// </summary>
        public bool IsRename
        {
            get => _isRename;
            set => Set(ref _isRename, value);
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            // Changes made through the property, as from a binding, record a user behaviour entry.
            // Code that should not record one calls SetIsExpanded, whose isRecord defaults to
            // false.
            set => SetIsExpanded(value, true);
        }
        private bool _isExpanded;

        public void SetIsExpanded(bool value, bool isRecord = false)
        {
            Set(ref _isExpanded, value);

            #region 【行为纪录】

            if (isRecord)
                GlobalCache.RecordUserBehavior(BehaviorUid.Classify2);

            #endregion
        }

        /// <summary>
        /// 要显示该项
        /// </summary>
        public bool IsShow
        {
            get => _isShow;
            set => Set(ref _isShow, value);
        }

        /// <summary>
        /// 是否是正在搜索
        /// </summary>
        public bool IsSearching
        {
            get => _isSearching;
            set => Set(ref _isSearching, value);
        }

        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            get => _count;
            set => Set(ref _count, value);
        }

        /// <summary>
        /// 自己的数量
        /// </summary>
        public int SelfCount
        {
            get => _selfCount;
            set => Set(ref _selfCount, value);
        }

        /// <summary>
        /// 资源数量 比如文件 图片...
        /// </summary>
        public int ResCount
        {
            get => _resCount;
            set => Set(ref _resCount, value);
        }

        /// <summary>
        /// 是否是第一层结点
        /// </summary>
        public bool IsFirstFloorNode
        {
            get => _isFirstFloorNode;
            set => Set(ref _isFirstFloorNode, value);
        }

        /// <summary>
        /// 上移/下移是否成功
        /// </summary>
        public bool isMoveSuccess { get; set; }

        /// <summary>
        /// 是否是最后一个子节点
        /// </summary>
        public bool IsLastChildNode
        {
            get => _isLastChildNode;
            set => Set(ref _isLastChildNode, value);
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<InspirationNode> Children
        {
            get => _children;
            set => Set(ref _children, value);
        }

        /// <summary>
        /// 结束重命名
        /// </summary>
        public Action<string> EndRename
        {
            get => _endRename;
            set => _endRename = value;
        }

        /// <summary>
        /// 删除根级节点
        /// </summary>
        public Action<InspirationNode> DeleteRootNode
        {
            get => _deleteRootNode;
            set => _deleteRootNode = value;
        }

        /// <summary>
        /// 选中节点方法
        /// </summary>
        public Action<InspirationNode> SelNodeAction
        {
            get => _selNodeAction;
            set => _selNodeAction = value;
        }

        /// <summary>前一个节点</summary>
        public InspirationNode PreviousNode
        {
            get => _previousNode;
            set
            {
                _previousNode = value;
            }
        }
        private InspirationNode _previousNode;
        #endregion

        /// <summary>
        /// The gate is closed only for this one assignment and reopened afterwards, so later
        /// IsSelected changes run the callback again.
        /// </summary>
        public void SetNodeIsSelect(bool value, bool isExecAction)
        {
            _isExecAction = isExecAction;
            IsSelected = value;
            _isExecAction = true;
        }

        /// <summary>
        /// 获取所有子节点
        /// </summary>
        /// <returns></returns>
        public List<InspirationNode> GetDescendants()
        {
            // Walks the whole subtree with an explicit stack instead of recursion. Every level is
            // included, but this node itself is not. A node is added before its own children are
            // popped, so it always comes before its descendants. Example: one child A with child
            // A1 gives pushes A, pop A, push A1, add A, pop A1, add A1, which yields [A, A1].
            List<InspirationNode> result = new List<InspirationNode>();

            //根据次序由右往左压入堆栈
            Stack<InspirationNode> stack = new Stack<InspirationNode>();
            Children.ForEachEx(t => stack.Push(t));

            while (stack.Any())
            {
                var next = stack.Pop();
                if (next.Children.Any())
                    next.Children.ForEachEx(t => stack.Push(t));
                result.Add(next);
            }

            return result;
        }

        /// <summary>
        /// Returns -1 for a node not yet created on the server. The same value is the default
        /// node's default id.
        /// </summary>
        public int GetId()
        {
            if (Id == null)
                return -1;
            return Id.ToInt32();
        }

        /// <summary>
        /// Compares nullable Ids, so two null Ids count as equal and such a sibling is skipped.
        /// </summary>
        private bool NotIsEqsId(InspirationNode t) => t.Id != Id;
    }
}
