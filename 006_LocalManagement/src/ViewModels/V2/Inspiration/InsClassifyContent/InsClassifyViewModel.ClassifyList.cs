/*
 * Builds the inspiration library's classify tree from the flat list the API returns. Each
 * non-default entry becomes a node keyed by class id and is then linked under its parent id, with
 * parent 0 marking a top-level node. A stack walk reorders each node's children by descending Sort
 * and sets counts, and the default node is put first. ResTotal, announced through RefreshResTotal,
 * sums the resource numbers of all entries, the default included.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api;
using LocalManagement.Models.Inspiration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    /// <summary>
    /// 灵感库分类列表Vm
    /// </summary>
    public partial class InsClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 加载分类列表
        /// </summary>
        /// <returns></returns>
        public async Task<List<InspirationNode>> LoadClassifyList()
        {
            List<LocalClassifyInfo> result = await LocalManagement.Apis.MyAdd.MyAddApi.GetInspirationApi().GetClassifyListAsync();
            List<InspirationNode> list = new List<InspirationNode>();
            // On a null or empty result an empty list is returned, without a default node, and
            // ResTotal is left unchanged.
            if (result != null && result.Any())
            {
                Dictionary<int, InspirationNode> dic = new Dictionary<int, InspirationNode>();
                InspirationNode latestNode = null;
                int resTotal = 0;
                foreach (var item in result)
                {
                    resTotal += item.res_num;
                    // The default entry is kept out of the tree; if several are marked default,
                    // the last one wins.
                    if (item.is_default)
                    {
                        latestNode = InspirationNode.CreateDefaultNode(null, item.class_id);
                        latestNode.Count = item.res_num;
                        latestNode.SelNodeAction = SelNodeAction;
                        continue;
                    }
                    var node = new InspirationNode(item.class_name, item.class_id, null, null, SelNodeAction);
                    node.Sort = item.sort;
                    node.SelfCount = item.res_num;
                    node.ResCount = item.res_num;
                    // Classes whose ids are in ResultIds start expanded.
                    if (ResultIds.Contains(item.class_id))
                    {
                        node.SetIsExpanded(true, false);
                    }
                    node.ParentId = item.class_pid;
                    dic[item.class_id] = node;
                }
                ResTotal = resTotal;
                RefreshResTotal?.Invoke();
                int key;
                foreach (var item in dic)
                {
                    // A node whose parent id is neither 0 nor a loaded class is linked nowhere and
                    // is missing from the result.
                    key = Convert.ToInt32(item.Value.ParentId);
                    if (key == 0)
                    {
                        item.Value.IsFirstFloorNode = true;
                        list.Add(item.Value);
                    }
                    else if (dic.ContainsKey(key))
                    {
                        item.Value.Parent = dic[key];
                        dic[key].Children.Add(item.Value);
                    }
                }

                Stack<InspirationNode> queue = new Stack<InspirationNode>();
                // Roots are pushed in ascending Sort, so with Sort 1 and 2 the root with 2 is
                // popped first; the roots list itself is not reordered.
                foreach (var item in list.OrderBy(o => o.Sort))
                {
                    queue.Push(item);
                }
                while (queue.Any())
                {
                    var t = queue.Pop();
                    if (t.Children.Any())
                    {
                        var ordList = new List<InspirationNode>(t.Children.OrderByDescending(o => o.Sort)); //依据排序进行排序
                        t.Children.Clear(); //清除子节点
                        CoreUtil.AddRange(t.Children, ordList); //依据排序重新加入子节点
                        ordList.ForEachEx(o => queue.Push(o)); //并【递归】执行 依据排序进行排序
                    }
                    // Count is set only after this node's children have been reordered.
                    t.Count = GetNodeCount(t);
                    // Leaves end with SelfCount 0, while ResCount keeps the number from the API.
                    if (!t.Children.Any())
                    {
                        t.SelfCount = 0;
                    }
                }
                if (latestNode == null)
                {
                    // Without a default entry from the API, a default node with id -1 is made so
                    // the list always starts with one.
                    latestNode = InspirationNode.CreateDefaultNode(null, -1);
                }
                list.Insert(0, latestNode);
            }
            return list;
        }
    }
}
