/*
 * Code-behind for a category tree view. On the tree's first load, it builds a drag-drop behavior
 * that writes the hovered node and insert position one way into the view model and hands each
 * completed drop to the view model's CompleteDropCommand. A click routes the clicked node's direct
 * resources to the view model, and a one-shot flag returns horizontal scrolling to zero on the
 * next scroll change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LocalManagement.Models;
using LocalManagement.Utils.DragDropUtils.BehaviorUtils;
using LocalManagement.Utils.DragDropUtils.DropUtils;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// LocalClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalClassifyView : UserControl
    {
        public LocalClassifyView()
        {
            InitializeComponent();
        }

        private bool _isTreeDropAttached;

        /// <summary>
        /// 分类树的拖放（首次加载挂上一次：卸载不解除其事件，再挂会让一次落下执行两遍）：落点节点和插入位置写回模型，落下时交给 CompleteDropCommand
        /// </summary>
        private void ClassifyTree_OnLoaded(object sender, RoutedEventArgs e)
        {
            // If DataContext is not yet a LocalClassifyViewModel, the flag stays false, so a later
            // Loaded event can still attach.
            if (_isTreeDropAttached || !(DataContext is LocalClassifyViewModel vm))
                return;
            _isTreeDropAttached = true;
            var behavior = new CategorysTreeViewDragDropBehavior
            {
                UseCustomDragSource = true,
                IsItemInserter = true,
                TargetItemsControl = ClassifyTree,
                DropTargetAdvisor = new DropTargetAdvisor { CompleteDrop = vm.CompleteDropCommand },
            };
            // OneWayToSource makes the behavior push the drop target's data context into
            // vm.DropTarget, and the view model never writes back to the behavior.
            BindingOperations.SetBinding(behavior, CategorysTreeViewDragDropBehavior.DropTargetItemDataContextProperty,
                new Binding(nameof(vm.DropTarget)) { Source = vm, Mode = BindingMode.OneWayToSource });
            BindingOperations.SetBinding(behavior, CategorysTreeViewDragDropBehavior.InsertPositionProperty,
                new Binding(nameof(vm.TargetInsertPosition)) { Source = vm, Mode = BindingMode.OneWayToSource });
            behavior.Attach(ClassifyTree);
        }

        /// <summary>
        /// 节点的直属资源
        /// </summary>
        private void OpenClassifyNotDistribute_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as LocalClassifyViewModel)?.OpenClassifyNotDistribute((TreeNode)((FrameworkElement)sender).DataContext);
        }
        /// <summary>
        /// 是否需要滚动到最左侧
        /// 在下一次滚动变化时生效，生效后自动复位
        /// </summary>
        public bool IsScrollToLeft { get; set; }

        /// <summary>
        /// 滚动变化
        /// 若需要滚动到最左侧，则复位标志并把水平偏移设为 0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollWin1_LayoutUpdated(object sender, ScrollChangedEventArgs e)
        {
            if (!IsScrollToLeft) return;

            // Clearing the flag first means the scroll change raised by the offset change below
            // returns at the guard instead of running again.
            IsScrollToLeft = false;
            // If the sender is not a ScrollViewer, the flag is still used up and nothing scrolls.
            if (sender is ScrollViewer scrollViewer)
            {
                scrollViewer.ScrollToHorizontalOffset(0);
            }
        }
    }
}
