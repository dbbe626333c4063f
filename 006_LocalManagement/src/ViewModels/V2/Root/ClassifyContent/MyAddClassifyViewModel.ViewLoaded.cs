/*
 * Handles the classify view's load, reselection and drag-drop refresh. On the first load it awaits
 * the data check and then attaches the classify shortcut handler to the view. ResetSelectNode
 * re-checks the data, clears the current selection and selects the default node. After a drag, it
 * collects the ids of every expanded node plus the drop node and reloads the view data with them.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Views.V2.Root.ClassifyContent;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    /// <summary>
    /// 自定义分类
    /// </summary>
    public partial class MyAddClassifyViewModel : ScreenEx
    {
        #region 加载数据

        /// <summary>
        /// 加载时
        /// </summary>
        /// <param name="isFirstLoadView">是否是第一次加载视图</param>
        /// <param name="view">加载的视图</param>
        public async void OnViewLoaded(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);

            // Later loads of the same view skip this, so the data check runs once and the KeyDown
            // handler is attached only once.
            if (isFirstLoadView)
            {
                await CheckUpLoadViewDataAsync();

                (view as System.Windows.Controls.UserControl).KeyDown += new NewShortcutKeyUtil().Classify_KeyDown;
            }
        }

        #endregion

        #region 数据加载校验

        /// <summary>
        /// 校验数据后重新设置选中的节点
        /// </summary>
        public async void ResetSelectNode()
        {
            // The check is awaited first, so both node lookups below read the refreshed Items.
            await CheckUpLoadViewDataAsync();

            //获得当前选择的节点
            TreeNode node = GetSelectNode();
            if (node != null && node.IsSelected)
            {
                //取消选择的节点
                node.SetNodeIsSelect(false, false);
            }

            // With an empty tree nothing is selected.
            if (Items.Any())
            {
                //获取默认选择的分类
                TreeNode selectNode = GetDefaultSelectNode();

                if (selectNode != null)
                {
                    //设置默认选中节点
                    selectNode.IsSelected = true;
                }
            }
        }

        #endregion

        #region 拖拽数据

        /// <summary>
        /// 拖拽
        /// </summary>
        /// <param name="dropNode">放置的节点</param>
        public async void UpdateListDragPosition(TreeNode dropNode)
        {
            List<int> classifyIds = new List<int>();

            // An explicit stack walks the whole tree without recursion; each node is visited once,
            // and visit order does not matter because only ids are gathered.
            Stack<TreeNode> nodes = new Stack<TreeNode>();

            CoreUtil.ForEachEx(Items, item =>
            {
                nodes.Push(item);
            });
            while (nodes.Any())
            {
                TreeNode node = nodes.Pop();

                if (node.Children.Any())
                {
                    CoreUtil.ForEachEx(node.Children, item =>
                    {
                        nodes.Push(item);
                    });
                }

                if (node.IsExpanded)
                {
                    // Convert.ToInt32 throws if an Id is not numeric.
                    classifyIds.Add(Convert.ToInt32(node.Id));
                }
            }

            // If the drop node is already expanded its id appears twice; with expanded nodes 3 and
            // 7 and drop node 7, the array holds both 7s in some order.
            if (dropNode != null)
            {
                classifyIds.Add(Convert.ToInt32(dropNode.Id));
            }

            await LoadViewDataAsync(classifyIds.ToArray());
        }

        #endregion
    }
}
