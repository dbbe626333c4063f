/*
 * Rebuilds the classification tree off the UI thread and lets the user move a selected node under
 * a classification picked in a dialog. ReloadDataAsync clears Items and ResTotal, builds nodes
 * with ClassifyTreeBuilder on a worker thread, then swaps them into Items under the SearchToken
 * lock. New checks the selection, default status and edit permission, shows
 * SelectMyAddClassifyViewModel as a dialog, resolves the chosen target through GetTreeNodeById and
 * passes both nodes to DropNode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using Newtonsoft.Json;
using Action = System.Action;
using TreeNode = LocalManagement.Models.TreeNode;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    public partial class MyAddClassifyViewModel : ScreenEx
    {
        private async Task ReloadDataAsync(int[] expandedIds)
        {
            // The caller's expanded ids are handed to the builder along with this view model as
            // Owner.
            var treeBuilder = new ClassifyTreeBuilder
            {
                Owner = this,
                ExpandedClassIds = expandedIds
            };
            this.Items.Clear();
            this.ResTotal = 0;
            // Without a running Application the method returns after clearing, leaving an empty
            // tree.
            if (Application.Current == null)
            {
                return;
            }
            var treeNodes = new List<TreeNode>();
            try
            {
                // The build runs on a pool thread; if it throws, treeNodes stays the empty list,
                // so the tree ends up empty instead of the exception escaping.
                treeNodes = await Task.Run(() => treeBuilder.BuildClassifyTree());
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(string.Format(LanguageManager.GetValue("无法加载{0}分类树型结构的数据\t"), this.DataType), e);
            }
            // Items is replaced under the SearchToken lock; clearing again drops anything added
            // while the build was awaited.
            lock (SearchToken)
            {
                this.Items.Clear();
                this.Items.AddRange(treeNodes);
            }
        }

        public async void New()
        {
            if (!TryGetSelectedNode(out TreeNode selectedNode))
            {
                return;
            }
            if (selectedNode.IsDefaultNode)
            {
                this.ShowMessage(selectedNode.Name + ResourceHost.StringTable.Get(63448));
                return;
            }
            if (!PermissionUtil.IsCanOperate(this.DataType, OperateType.Edit, true))
            {
                return;
            }
            // An open selection window only changes where the dialog is placed; when none is found
            // a message is shown but the flow continues.
            var openedSelect = WindowUtil.GetWindowDataContext<SelectMyAddClassifyViewModel>();
            if (openedSelect == null)
            {
                this.ShowMessage(ResourceHost.StringTable.Get(63466));
            }
            var parmaDic = new Dictionary<string, object>()
            {
                ["Width"] = 540,
                ["Height"] = 460,
                ["ResizeMode"] = ResizeMode.NoResize,
                [ResourceHost.StringTable.Get(62288)] = ResourceHost.StringTable.Get(62298)
            };
            if (openedSelect != null && openedSelect.Item1 != null)
            {
                parmaDic["Owner"] = null;
                parmaDic[ResourceHost.StringTable.Get(63506)] = WindowStartupLocation.Manual;
                // The dialog is placed relative to the open selection window, e.g. Top 100 gives
                // 100 + 460 - 1 = 559.
                parmaDic[ResourceHost.StringTable.Get(63552)] = openedSelect.Item1.Top + Convert.ToInt32(parmaDic["Height"]) - 1d;
                parmaDic[ResourceHost.StringTable.Get(63564)] = openedSelect.Item1.Left;
            }
            else
            {
                parmaDic["Owner"] = WindowUtil.ActiveWindow;
            }
            var selectViewModel = new SelectMyAddClassifyViewModel(this.DataType);
            var res = await IoC.Get<IWindowManager>().ShowDialogAsync(selectViewModel, null, parmaDic);
            // Focus goes back to the active window once the dialog closes.
            WindowUtil.ActiveWindow?.Activate();
            if (res != true)
            {
                return;
            }
            var target = selectViewModel.GetSelectClassify();
            TreeNode parent = null;
            if (target != null)
            {
                if (target.IsDefaultNode)
                {
                    this.ShowMessage(ResourceHost.StringTable.Get(63158) + target.Name + ResourceHost.StringTable.Get(27620));
                    return;
                }
                // A target Id of 0 or less leaves parent null.
                if (target.Id > 0)
                {
                    parent = await GetTreeNodeById(Convert.ToInt32(target.Id));
                    if (parent == null)
                    {
                        this.ShowMessage(ResourceHost.StringTable.Get(63574));
                        return;
                    }
                }
            }
            // A top-level node with no parent chosen has nothing to move; otherwise DropNode runs,
            // possibly with a null parent.
            if (selectedNode.ParentId == 0 && parent == null)
            {
                return;
            }
            DropNode(parent, selectedNode);
        }
    }
}
