/*
 * Rebuilds the classification tree for the current DataType from the cached classify list and
 * publishes it to Items. Matching entries become TreeNodes indexed by class_id, get linked to
 * their parents, and are then walked with a stack to reorder children by Sort and set counts. The
 * "全部" node is always placed first. ResTotal and LoadSortIndex receive the summed resource count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 刷新分类
        /// </summary>
        /// <param name="expandedIds">展开的Id</param>
        public async Task RefreshClassify_Async(int[] expandedIds)
        {
            // Clearing happens before the user check, so with no user the tree stays empty and
            // ResTotal stays 0.
            Items.Clear();
            ResTotal = 0;
            if (GlobalInfo.UserInfo == null)
            {
                return;
            }

            // The cache is read on a thread-pool thread; a null or empty result leaves the tree
            // empty.
            var resultAll = await Task.Run(() => GlobalCache.GetClassifyList(DataType, false));
            if (resultAll == null || !resultAll.Any())
            {
                return;
            }

            int total = 0;
            TreeNode allNode = null;
            Dictionary<int, TreeNode> treeNodeDic = new Dictionary<int, TreeNode>();
            foreach (var class_ in resultAll)
            {
                if (class_.type_id != (int)DataType)
                {
                    continue;
                }
                // The total is added before the "全部" check, so that entry's res_num counts too:
                // entries of 5 and 3 plus a 全部 of 8 give 16.
                total += class_.res_num;

                if (class_.class_id == -1 && class_.class_name == "全部")
                {
                    allNode = TreeNode.CreateDefaultNode(DataType, null);
                    allNode.Count = class_.res_num;
                    allNode.SelNodeAction = SelNodeAction;
                    continue;
                }

                var pi = new TreeNode(DataType, class_.class_name, class_.class_id, null, null, SelNodeAction);
                //设置信息列表
                pi.Sort = class_.sort;
                pi.SelfCount = class_.res_num;
                pi.ResCount = class_.res_num;
                //是否优先加载
                if (expandedIds.Contains(class_.class_id))
                {
                    pi.IsExpanded = true;
                }
                pi.ParentId = class_.class_pid;
                //存储字典，方便寻找父节点
                treeNodeDic[class_.class_id] = pi;
            }
            ResTotal = total;
            LoadSortIndex(total);

            List<TreeNode> topNodes = new List<TreeNode>();
            foreach (var item in treeNodeDic)
            {
                var node = item.Value;
                //父ID
                int parentId = Convert.ToInt32(node.ParentId);
                // A node whose parent id is neither 0 nor a known class_id is linked nowhere and
                // does not appear in the tree.
                if (parentId == 0)
                {
                    node.IsFirstFloorNode = true;
                    topNodes.Add(node);
                }
                else if (treeNodeDic.ContainsKey(parentId))
                {
                    node.Parent = treeNodeDic[parentId];
                    treeNodeDic[parentId].Children.Add(node);
                }
            }

            var stack = new Stack<TreeNode>();
            // Pushed in ascending Sort order, so the largest Sort is popped first, and each parent
            // is handled before its children.
            foreach (var node in topNodes.OrderBy(x => x.Sort))
            {
                stack.Push(node);
            }
            while (stack.Any())
            {
                var node = stack.Pop();
                if (node.Children.Any())
                {
                    // Children are stored in descending Sort order and pushed in that order, so
                    // they are popped in ascending order.
                    var children = new List<TreeNode>(node.Children.OrderByDescending(x => x.Sort));
                    node.Children.Clear();
                    CoreUtil.AddRange(node.Children, children);
                    CoreUtil.ForEachEx(children, x => stack.Push(x));
                }
                node.Count = CountNodeResources(node);
                if (ShowSelfThingsAction == null || !node.Children.Any())
                {
                    // The self count is kept only for nodes with children, and only when
                    // ShowSelfThingsAction is set.
                    node.SelfCount = 0;
                }
            }

            // If the list had no "全部" entry, a default node takes its place.
            topNodes.Insert(0, allNode ?? TreeNode.CreateDefaultNode(DataType, SelNodeAction));

            //排序后加载
            lock (LockObject)
            {
                // Items is cleared again under the lock because the await let other code touch it.
                Items.Clear();
                CoreUtil.AddRange(Items, topNodes);
            }
        }
    }
}
