/*
 * Models one node of a category tree shown in the UI, keeping its children in an observable
 * collection whose change handler keeps the "last child" flag on exactly the final child. Renaming
 * ends in the EndRename handler, which either renames an existing category on the server through
 * the MyAddApi or, for a node without an Id, creates the category, stores the returned Id and then
 * asks the server to move it next to a sibling. Selecting or expanding a node runs the
 * caller-supplied callbacks, and the _changeByRef flag lets SetNodeIsSelect change selection
 * without running them. Traversal helpers walk the subtree iteratively to reset state or find
 * nodes by Id.
 */
using PelneZa;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;

namespace LocalManagement.Models
{
    public class TreeNode : NotifyBase, IRenameNode
    {
        /// <summary>
        /// 实例化节点
        /// </summary>
        /// <param name="dataType">数据类型</param>
        /// <param name="name">名称</param>
        /// <param name="id">节点标识</param>
        /// <param name="parent">父节点</param>
        /// <param name="deleteRootNode">节点需要删除时的行为</param>
        /// <param name="selNodeAction">选择节点时执行的行为</param>
        public TreeNode(DataType dataType,
                        string name,
                        int? id = null,
                        TreeNode parent = null,
                        Action<TreeNode> deleteRootNode = null,
                        Action<TreeNode> selNodeAction = null) : this()
        {
            // The private constructor has already run through this(), so Children and the rename
            // handler exist before these assignments; of these properties only Name goes through
            // Set.
            DataType = dataType;
            Name = name;
            Id = id;
            Parent = parent;
            DeleteRootNode = deleteRootNode;
            SelNodeAction = selNodeAction;
        }

        #region 静态方法
        /// <summary>
        /// 增加默认节点
        /// </summary>
        /// <param name="dataType">数据类型</param>
        /// <param name="selNodeAction">选择节点时执行的行为</param>
        public static TreeNode CreateDefaultNode(DataType dataType, Action<TreeNode> selNodeAction)
        {
            // The default node has Id -1 and no parent, so a delete request reaches
            // DeleteRootNode, which here only shows a tip and never removes the node; GetId and
            // FindNode(-1) also match it.
            return new TreeNode(dataType,
                                "全部分类",
                                -1,
                                null,
                                node => { GlobalInfo.Tip.ShowCenterTip("此节点不支持删除"); },
                                selNodeAction){IsDefaultNode = true, IsFirstFloorNode = true};
        }
        #endregion

        #region ByRef
        /// <summary>
        /// When false, the IsSelected setter still stores the value but skips SelNodeAction; both
        /// SetNodeIsSelect overloads set it and then put it back to true.
        /// </summary>
        private bool _changeByRef = true;
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        TreeNode()
        {
            Children = new ObservableCollection<TreeNode>();
            // Runs after every add, remove or move: it clears the flag on all children and then
            // sets it on the last one, so adding a third child clears the first two and marks the
            // third, and removing the last child marks the new last.
            Children.CollectionChanged += (e, i) =>
            {
                // An empty collection has no last child, and Last() would throw on it.
                if (!Children.Any())
                    return;

                Children.ForEachEx(t =>
                {
                    t.IsLastChildNode = false;
                });

                //最后一个节点
                Children.Last().IsLastChildNode = true;
            };
            // Receives the edited text. A node with an Id is an existing category and is renamed
            // on the server; a node without one is new and is created on the server or dropped.
            EndRename = async e =>
            {
                var newName = e;

                if (Id.HasValue)
                {
                    // A blank or unchanged name leaves the node as it is and makes no server call.
                    if (string.IsNullOrWhiteSpace(newName))
                        return;

                    if (Name == newName)
                        return;

                    //修改云端
                    var ret = await ((IMyAddApi)MyAddApi.GetMyAddApi()).ModifyClassifyNameAsync(Id.GetNotNull(), newName);
                    // Name changes only after the server confirms; on failure the old name stays.
                    if (!ret)
                    {
                        GlobalInfo.Tip.ShowCenterTip("修改失败");
                        return;
                    }

                    Name = newName;
                    return;
                }

                // Only null or empty counts as cancelling here, so a new node given no name
                // removes itself; a whitespace-only name goes on to creation.
                if (string.IsNullOrEmpty(newName))
                {
                    DeleteSelf();
                    return;
                }

                //这里不希望后台出现卡顿的情况
                var task = Task.Run(() =>
                {
                    return MyAddApi.GetMyAddApi()
                                   .AddClassify((int)DataType, newName, Parent?.Id);
                });

                //这里就不主动取消了，不然数量要判断
                var webRes = await task;
                // A failed creation removes the unsaved node, and the tip falls back to fixed text
                // when the response has no message.
                if (!webRes.IsOk)
                {
                    GlobalInfo.Tip.ShowCenterTip($"创建时发生错误{webRes.msg ?? "没有获得返回消息"}");
                    DeleteSelf();
                    return;
                }

                // Once Id is set, any later rename of this node takes the server-rename branch
                // above. Setting IsSelected runs SelNodeAction unless _changeByRef is false.
                Id = webRes.data.class_id;
                Name = newName;
                IsSelected = true;

                // Zero ids and an empty move type mean "no move"; they change only when a
                // reference node is found below.
                var classId = Id.GetNotNull();
                var parentId = 0;
                var previousId = 0;
                var moveType = "";

                // With a PreviousNode, the move is relative to it, and the parent id comes from
                // that node's parent.
                if (PreviousNode != null)
                {
                    parentId = (PreviousNode.Parent?.Id).GetNotNull();
                    previousId = PreviousNode.Id.GetNotNull();
                    moveType = "move-type-1";
                }
                else
                {
                    // Otherwise the first sibling other than this node is the reference. A node
                    // with no parent or no siblings gets no move.
                    var sibling = Parent?.Children.FirstOrDefault(t => t.Id != Id);
                    if (sibling != null)
                    {
                        parentId = (sibling.Parent?.Id).GetNotNull();
                        previousId = sibling.Id.GetNotNull();
                        moveType = "move-type-2";
                    }
                }

                if (string.IsNullOrEmpty(moveType))
                    return;

                //执行移动动作
                await MyAddApi.GetMyAddApi().MoveClassifyAsync(classId,
                                                               parentId,
                                                               previousId,
                                                               moveType);

                // A root node has no parent collection to leave, so the owner removes it through
                // DeleteRootNode; a child leaves its parent's Children, which also recomputes the
                // last-child flag there.
                void DeleteSelf()
                {
                    if (Parent is null)
                    {
                        DeleteRootNode?.Invoke(this);
                        return;
                    }

                    Parent.Children.Remove(this);
                }
            };
        }
        #endregion

        #region 属性
        /// <summary>
        /// This backing field and those of Sort, Id, IsDefaultNode, ParentId and Parent are written
        /// directly, without Set.
        /// </summary>
        DataType _DataType;
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType
        {
            get => _DataType;
            set => _DataType = value;
        }

        int _Sort;
        public int Sort
        {
            get => _Sort;
            set => _Sort = value;
        }

        int? _Id;
        /// <summary>
        /// 节点标识
        /// </summary>
        public int? Id
        {
            get => _Id;
            set => _Id = value;
        }

        bool _IsDefaultNode;
        /// <summary>
        /// 节点是否为全部内容的特别处理
        /// </summary>
        public bool IsDefaultNode
        {
            get => _IsDefaultNode;
            set => _IsDefaultNode = value;
        }

        /// <summary>
        /// ParentId is stored on its own; nothing here keeps it equal to Parent?.Id.
        /// </summary>
        int? _ParentId;
        public int? ParentId
        {
            get => _ParentId;
            set => _ParentId = value;
        }

        TreeNode _Parent;
        /// <summary>
        /// 父节点
        /// </summary>
        public TreeNode Parent
        {
            get => _Parent;
            set
            {
                _Parent = value;
            }
        }

        string _Name;
        /// <summary>
        /// 节点名称
        /// </summary>
        public string Name
        {
            get => _Name;
            set
            {
                Set(ref _Name, value);
            }
        }

        bool _IsSelected;
        /// <summary>
        /// 是否被选择中
        /// </summary>
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                // The value is stored first, so a suppressed change still takes effect. The
                // callback runs on every assignment of true while _changeByRef is true, whatever
                // Set does with an unchanged value.
                Set(ref _IsSelected, value);
                if (!_changeByRef)
                    return;

                if (IsSelected)
                    SelNodeAction?.Invoke(this);
            }
        }

        bool _IsRename;
        /// <summary>
        /// 是否是重命名编辑状态
        /// </summary>
        public bool IsRename
        {
            get => _IsRename;
            set => Set(ref _IsRename, value);
        }

        bool _IsExpanded = false;
        /// <summary>
        /// 是否是展开状态
        /// </summary>
        public bool IsExpanded
        {
            get => _IsExpanded;
            set => SetIsExpanded(value, true);
        }

        /// <summary>
        /// 设置展开状态，并确定是否执行展开节点的行为
        /// </summary>
        public void SetIsExpanded(bool value, bool isExecAction)
        {
            // The property name is passed explicitly because this runs from a method, not the
            // setter. The callback runs only when expanding, never on collapse, and isExecAction
            // false expands silently.
            Set(ref _IsExpanded, value, nameof(IsExpanded));
            if (isExecAction && value)
                ExpandNodeAction?.Invoke(this);
        }

        /// <summary>
        /// 展开节点时执行的行为
        /// </summary>
        public Action<TreeNode> ExpandNodeAction { get; set; }

        bool _IsSearching;
        /// <summary>
        /// 是否是正在搜索
        /// </summary>
        public bool IsSearching
        {
            get => _IsSearching;
            set => Set(ref _IsSearching, value);
        }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool IsEditable { get; set; } = true;

        bool _IsShow = true;
        /// <summary>
        /// 是否是展示在索引里
        /// </summary>
        public bool IsShow
        {
            get => _IsShow;
            set => Set(ref _IsShow, value);
        }

        int _Count;
        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            get => _Count;
            set => Set(ref _Count, value);
        }

        int _SelfCount;
        /// <summary>
        /// 自己拥有的数量
        /// </summary>
        public int SelfCount
        {
            get => _SelfCount;
            set => Set(ref _SelfCount, value);
        }

        int _ResCount;
        /// <summary>
        /// 资源数量
        /// </summary>
        public int ResCount
        {
            get => _ResCount;
            set => Set(ref _ResCount, value);
        }

        bool _FirstFloorNode;
        /// <summary>
        /// 呈现的第一个节点
        /// </summary>
        public bool IsFirstFloorNode
        {
            get => _FirstFloorNode;
            set => Set(ref _FirstFloorNode, value);
        }

        bool _IsLastChildNode;
        /// <summary>
        /// 所有子节点中的最后一个
        /// </summary>
        public bool IsLastChildNode
        {
            get => _IsLastChildNode;
            set => Set(ref _IsLastChildNode, value);
        }

        ObservableCollection<TreeNode> _Children;
        /// <summary>
        /// 子集合
        /// </summary>
        public ObservableCollection<TreeNode> Children
        {
            get => _Children;
            set
            {
                // The last-child handler is attached only to the collection created in the
                // constructor, not to a collection assigned here.
                Set(ref _Children, value);
            }
        }

        /// <summary>
        /// 结束修改节点名称
        /// </summary>
        public Action<string> EndRename { get; set; }

        /// <summary>
        /// 要删除节点时执行
        /// </summary>
        public Action<TreeNode> DeleteRootNode { get; set; }

        /// <summary>
        /// 选择节点时显示的内容
        /// </summary>
        public Action<TreeNode> SelNodeAction { get; set; }

        /// <summary>
        /// 节点重命名前的节点
        /// </summary>
        public TreeNode PreviousNode { get; set; }
        #endregion

        /// <summary>
        /// 设置节点并确定是否执行命令
        /// </summary>
        /// <param name="isExecAction">是否执行选择节点的行为</param>
        public void SetNodeIsSelect(bool isExecAction)
        {
            // Suppresses SelNodeAction only for this single assignment and then restores the
            // default.
            _changeByRef = isExecAction;

            IsSelected = true;

            _changeByRef = true;
        }

        /// <summary>
        /// 设置节点选中状态并确定是否执行命令
        /// </summary>
        /// <param name="value">是否选中</param>
        /// <param name="isExecAction">是否执行选择节点的行为</param>
        public void SetNodeIsSelect(bool value, bool isExecAction)
        {
            _changeByRef = isExecAction;

            IsSelected = value;

            _changeByRef = true;
        }

        #region 非set操作
        /// <summary>
        /// 取消本节点及所有子节点的选中状态（不执行选择节点的行为）
        /// </summary>
        public void ResetTreeNodeActive()
        {
            // Clears selection on this node and its whole subtree without running any selection
            // callbacks.
            SetNodeIsSelect(false, false);
            GetDescendants().ForEachEx(t => t.SetNodeIsSelect(false, false));
        }

        /// <summary>
        /// 重置本地分类树节点状态：取消选中、取消重命名、全部显示
        /// </summary>
        public void ResetLocalState()
        {
            ResetTreeNodeActive();
            // GetDescendants leaves out the node itself, so it is prepended to reset the whole
            // subtree.
            new[] { this }.Concat(GetDescendants()).ForEachEx(t =>
            {
                t.IsRename = false;
                t.IsShow = true;
            });
        }

        /// <summary>
        /// 重置下载分类树节点状态：取消选中、全部显示
        /// </summary>
        public void ResetDownloadState()
        {
            ResetTreeNodeActive();
            new[] { this }.Concat(GetDescendants()).ForEachEx(t => t.IsShow = true);
        }

        /// <summary>
        /// 正在计算子节点权限
        /// </summary>
        public bool IsExpibitDebug { get; set; }

        /// <summary>
        /// 获取所有子节点集合
        /// </summary>
        public List<TreeNode> GetDescendants()
        {
            // Depth-first walk with an explicit stack that excludes this node. For children A and
            // B, where A has A1, the stack starts as A, B; B pops first, then A (pushing A1), then
            // A1, giving B, A, A1, so each parent comes before its own children.
            var ret = new List<TreeNode>();

            var stack = new Stack<TreeNode>();
            //所有子类入栈
            Children.ForEachEx(t => stack.Push(t));

            //有子节点的继续入栈
            while (stack.Any())
            {
                var temp = stack.Pop();
                if (temp.Children.Any())
                {
                    temp.Children.ForEachEx(stack.Push);
                }

                ret.Add(temp);
            }
            return ret;
        }

        /// <summary>
        /// 按Id查找本节点或子节点
        /// </summary>
        public TreeNode FindNode(int id)
        {
            // This node is checked before its descendants. Nodes with a null Id report -1, so
            // FindNode(-1) returns the first of these, whether the default node or an unsaved one.
            return GetDescendants().Prepend(this).FirstOrDefault(t => t.GetId() == id);
        }

        /// <summary>
        /// 获取标识码，没有的话-1
        /// </summary>
        public int GetId()
        {
            if (Id is null)
                return -1;

            return Id.GetNotNull();
        }
        #endregion
    }
}
