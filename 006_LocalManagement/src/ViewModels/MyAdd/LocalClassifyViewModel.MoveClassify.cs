/*
 * Moves the selected local classification node under another node picked in a dialog, and sets up
 * data and shortcut keys when the view first loads. MoveClassify first checks that a node is
 * selected, that it is not a default node and that the user may edit. It then opens the selection
 * dialog, resolves the chosen target by id and passes it to MoveAsync, where a null target means
 * the root. LoadView loads the data once, guarded by IsInitFinished, and attaches the keyboard
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using LocalManagement.Utils;
using MImageWaterfallView;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.MyAdd.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 本地分类-列表
    /// </summary>
    public partial class LocalClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// 分类-移动
        /// </summary>
        public async void MoveClassify()
        {
            var task = GetSelectedNodeOrWarn();
            if (task == null)
            {
                return;
            }
            if (task.IsDefaultNode)
            {
                GlobalInfo.Tip.ShowCenterTip(task.Name + "：本地分类的默认节点，不允许移动");
                return;
            }
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true))
            {
                return;
            }
            // Looks for an open classification selection window so the new dialog can be placed
            // next to it.
            var tuple = WindowUtil.GetWindowDataContext<SelectLocalClassifyViewModel>();
            if (tuple == null)
            {
                GlobalInfo.Tip.ShowCenterTip("未找到分类选择窗口");
            }
            Dictionary<string, object> settings = new Dictionary<string, object>
            {
                { nameof(Window.Width), 540 }, //外边框宽度
                { nameof(Window.Height), 460 }, //外边框高度
                { nameof(Window.ResizeMode), ResizeMode.NoResize }, //禁止缩放
                { nameof(Window.Title), "选择本地分类" }
            };
            // With an existing window, the dialog is positioned manually; otherwise it is owned by
            // the main window and placed by default.
            if (tuple != null && tuple.Item1 != null)
            {
                settings[nameof(Window.Owner)] = null;
                settings[nameof(Window.WindowStartupLocation)] = WindowStartupLocation.Manual;
                // Height is stored as a boxed int, hence the conversion; with Top 100 the dialog's
                // Top becomes 100 + 460 - 1 = 559, just below that window.
                settings[nameof(Window.Top)] = tuple.Item1.Top + Convert.ToInt32(settings[nameof(Window.Height)]) - 1d;
                settings[nameof(Window.Left)] = tuple.Item1.Left;
            }
            else
            {
                settings[nameof(Window.Owner)] = Application.Current.MainWindow;
            }
            var vm = new SelectLocalClassifyViewModel(DataType);
            var result = await IoC.Get<IWindowManager>().ShowDialogAsync(vm, null, settings);
            // Brings the main window back to the front after the dialog closes; the null check
            // skips this when there is none.
            Application.Current.MainWindow?.Activate();
            if (result == true)
            {
                var node = vm.GetSelectClassify();
                TreeNode targetNode = null;
                if (node != null)
                {
                    if (node.IsDefaultNode)
                    {
                        GlobalInfo.Tip.ShowCenterTip("本地分类的默认节点【" + node.Name + "】，不允许选择");
                        return;
                    }
                    // A chosen node with an id of zero or less leaves targetNode null, so the move
                    // targets the root.
                    if (node.Id > 0)
                    {
                        // The chosen node is looked up again in this tree, so a stale selection is
                        // reported instead of moved into.
                        targetNode = await GetTreeNodeById(Convert.ToInt32(node.Id));
                        if (targetNode == null)
                        {
                            GlobalInfo.Tip.ShowCenterTip("目标分类不存在，请刷新后重试");
                            return;
                        }
                    }
                }
                //已在根节点且目标为根节点，无需移动
                if (task.ParentId == 0 && targetNode == null)
                {
                    return;
                }
                // Runs with a null targetNode when the node leaves a parent for the root.
                MoveAsync(task, targetNode);
            }
        }

        /// <summary>
        /// 视图加载
        /// </summary>
        /// <param name="isFirstLoadView"></param>
        /// <param name="view"></param>
        public async void LoadView(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);
            if (isFirstLoadView)
            {
                // Data is loaded only once, even if the view reports a first load again.
                if (!IsInitFinished)
                {
                    await LoadViewDataAsync();
                    IsInitFinished = true;
                }
                // The cast throws InvalidCastException if the view is not a UserControl.
                var control = (UserControl)view;
                var shortcutKey = new NewShortcutKeyUtil();
                shortcutKey.LocalClassifyVm = this;
                // Attached only on first load, so each key press is handled once.
                control.KeyDown += new KeyEventHandler(shortcutKey.LocalClassify_KeyDown);
            }
        }
    }
}
