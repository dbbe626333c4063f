/*
 * Lets a category tree node act as both the source and the target of drag-and-drop, showing a drop
 * hint and opening collapsed nodes while something is held over them. Dependency properties carry
 * the feedback text and icon and the advisor objects; changing an advisor wires or unwires the
 * base-class drag and drop handlers on the advisor's element. A left-button press on the node
 * header arms a drag, and a short mouse move then records the dragged element for the base class.
 * Drag-over events from the wrapped item update the hint, effects and insertion adorner. Leave and
 * drop then reset the shared start point, ready flag and adorner.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils.DragDropUtils.AdornerUtils;
using LocalManagement.Utils.DragDropUtils.DragUtils;
using LocalManagement.Utils.DragDropUtils.DropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;
using LocalManagement.Utils.DragDropUtils.TreeUtils;
using LocalManagement.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TreeView = System.Windows.Controls.TreeView;

namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
    using Geometry = System.Windows.Media.Geometry;
    /// <summary>
    /// 分类树节点拖放行为类
    /// </summary>
    public class CategoryTreeViewItemDragDropBehavior : TreeViewDragDropBehaviorBase
    {

        #region    DependencyProperty...
        /// <summary>
        ///     A dependency property which designates the operation feedback when dragging over the TreeView.
        /// </summary>
        public static readonly DependencyProperty DropFeedbackOperationTextProperty;

        /// <summary>
        ///     A dependency property which designates the image source used to render the feedback.
        /// </summary>
        public static readonly DependencyProperty DropFeedbackIconProperty;

        /// <summary>
        ///     A dependency property which designates the visual cue.
        /// </summary>
        public static readonly DependencyProperty DropFeedbackTextProperty;

        /// <summary>
        ///     A dependency property which indicates the drag source advisor.
        /// </summary>
        public static readonly DependencyProperty DragSourceAdvisorProperty;

        /// <summary>
        ///     A dependency property which designates the customized drag source.
        /// </summary>
        public static readonly DependencyProperty UseCustomDragSourceProperty;

        /// <summary>
        ///     A dependency property which represents the drop target advisor.
        /// </summary>
        public static readonly DependencyProperty DropTargetAdvisorProperty;

        /// <summary>
        ///     A dependency property which designates the customized drop target.
        /// </summary>
        public static readonly DependencyProperty UseCustomDropTargetProperty;
        #endregion



        /// <summary>
        /// The tree view item.
        /// </summary>
        private readonly CategoryTreeViewItem mTreeViewItem;

        /// <summary>
        /// The adorner which indicates where the dragged node will be inserted.
        /// </summary>
        private TreeNodeInsertionAdorner insertionAdorner;

        /// <summary>
        /// Indicates whether it is ready to drag.
        /// </summary>
        private bool isReadyForDrag;

        /// <summary>
        /// The start point on the TreeView.
        /// </summary>
        private Point mStartPoint;

        /// <summary>
        /// Registers all seven dependency properties once per type: the text properties default to
        /// empty strings, the icon to null and both Use flags to false. Only the two advisor
        /// properties get change callbacks, and those callbacks are what attach the event handlers.
        /// </summary>
        static CategoryTreeViewItemDragDropBehavior()
        {
            DropFeedbackOperationTextProperty =
                DependencyProperty.Register("DropFeedbackOperationText", typeof(string), typeof(CategoryTreeViewItemDragDropBehavior),
                new PropertyMetadata(string.Empty));

            DropFeedbackIconProperty =
                DependencyProperty.Register("DropFeedbackIcon", typeof(Geometry), typeof(CategoryTreeViewItemDragDropBehavior),
                new PropertyMetadata(null));

            DropFeedbackTextProperty =
                DependencyProperty.Register("DropFeedbackText", typeof(string), typeof(CategoryTreeViewItemDragDropBehavior),
                new PropertyMetadata(string.Empty));

            DragSourceAdvisorProperty =
                DependencyProperty.Register("DragSourceAdvisor", typeof(IDragSourceAdvisor), typeof(CategoryTreeViewItemDragDropBehavior),
                new PropertyMetadata(OnDragSourceAdvisorChanged));

            UseCustomDragSourceProperty =
                DependencyProperty.Register("UseCustomDragSource", typeof(bool), typeof(CategoryTreeViewItemDragDropBehavior),
                new PropertyMetadata(false));

            DropTargetAdvisorProperty =
                DependencyProperty.Register("DropTargetAdvisor", typeof(IDropTargetAdvisor), typeof(CategoryTreeViewItemDragDropBehavior),
                new PropertyMetadata(OnDropTargetAdvisorChanged));

            UseCustomDropTargetProperty =
                DependencyProperty.Register("UseCustomDropTarget", typeof(bool), typeof(CategoryTreeViewItemDragDropBehavior),
                new PropertyMetadata(false));
        }
        /// <summary>
        /// Stores the node wrapper that drop feedback, event filtering and expansion all read. If
        /// it is null, ShouldFilterDragEvent returns false, so every drop handler skips the base
        /// processing.
        /// </summary>
        public CategoryTreeViewItemDragDropBehavior(CategoryTreeViewItem treeViewItem)
        {
            mTreeViewItem = treeViewItem;
        }

        protected override Cursor OverrideCursor => Cursors.Hand;

        public string DropFeedbackOperationText
        {
            get => (string)GetValue(DropFeedbackOperationTextProperty);
            set => SetValue(DropFeedbackOperationTextProperty, value);
        }

        public Geometry DropFeedbackIcon
        {
            get => (Geometry)GetValue(DropFeedbackIconProperty);
            set => SetValue(DropFeedbackIconProperty, value);
        }

        public string DropFeedbackText
        {
            get => (string)GetValue(DropFeedbackTextProperty);
            set => SetValue(DropFeedbackTextProperty, value);
        }

        /// <summary>
        /// Backed by a dependency property, so assigning a new advisor runs
        /// OnDragSourceAdvisorChanged and rewires the drag events.
        /// </summary>
        public override IDragSourceAdvisor DragSourceAdvisor
        {
            get => (IDragSourceAdvisor)GetValue(DragSourceAdvisorProperty);
            set => SetValue(DragSourceAdvisorProperty, value);
        }

        public override bool UseCustomDragSource
        {
            get => (bool)GetValue(UseCustomDragSourceProperty);
            set => SetValue(UseCustomDragSourceProperty, value);
        }

        public override IDropTargetAdvisor DropTargetAdvisor
        {
            get => (IDropTargetAdvisor)GetValue(DropTargetAdvisorProperty);
            set => SetValue(DropTargetAdvisorProperty, value);
        }

        public override bool UseCustomDropTarget
        {
            get => (bool)GetValue(UseCustomDropTargetProperty);
            set => SetValue(UseCustomDropTargetProperty, value);
        }

        /// <summary>
        /// Called when [drag source advisor changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        /// <exception cref="ArgumentException"></exception>
        private static void OnDragSourceAdvisorChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The same advisor reassigned returns here, so it is not unsubscribed and then
            // subscribed again.
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            IDragSourceAdvisor oldDragAdvisor = e.OldValue as IDragSourceAdvisor;
            IDragSourceAdvisor newDragAdvisor = e.NewValue as IDragSourceAdvisor;

            // The callback is registered only for this type, so the sender is always this behavior
            // type.
            CategoryTreeViewItemDragDropBehavior behavior = sender as CategoryTreeViewItemDragDropBehavior;
            // The previous advisor's element stops raising drag events here, and its
            // DragSourceChanged subscription is removed, before the new advisor is handled.
            if (oldDragAdvisor != null)
            {
                if (oldDragAdvisor.DragSource != null)
                {
                    behavior.DetachDragEvents(oldDragAdvisor.DragSource);
                }

                oldDragAdvisor.DragSourceChanged -= new EventHandler(behavior.OldDragSourceAdvisor_DragSourceChanged);
            }

            if (newDragAdvisor == null)
            {
                return;
            }

            // With a custom source, the behavior attaches to whatever element the advisor already
            // holds, if any. Otherwise the advisor must arrive with no source, and the behavior's
            // own AssociatedObject is assigned to it.
            if (behavior.UseCustomDragSource)
            {
                if (newDragAdvisor.DragSource != null)
                {
                    behavior.AttachDragEvents(newDragAdvisor.DragSource);
                }
            }
            else
            {
                if (newDragAdvisor.DragSource != null)
                {
                    // A non-custom advisor that already carries a DragSource causes this exception
                    // instead of being attached.
                    throw new ArgumentException("The drag source must be set.");
                }

                // When the behavior is not yet attached, no events are wired now; the subscription
                // below still lets a later DragSource change attach them.
                if (behavior.AssociatedObject != null)
                {
                    newDragAdvisor.DragSource = (FrameworkElement)behavior.AssociatedObject;
                    behavior.AttachDragEvents(newDragAdvisor.DragSource);
                }
            }

            // Subscribed in both branches, so any later reassignment of the advisor's DragSource
            // is routed through the handler below.
            newDragAdvisor.DragSourceChanged += new EventHandler(behavior.OldDragSourceAdvisor_DragSourceChanged);
        }

        /// <summary>
        /// A null source detaches and returns. In non-custom mode the new source must be the
        /// AssociatedObject, otherwise an exception is thrown; in every other case the drag events
        /// are attached to the new source.
        /// </summary>
        private void OldDragSourceAdvisor_DragSourceChanged(object sender, EventArgs e)
        {
            IDragSourceAdvisor dragDropAdvisor = sender as IDragSourceAdvisor;

            if (dragDropAdvisor.DragSource == null)
            {
                DetachDragEvents(dragDropAdvisor.DragSource);
                return;
            }

            if (!UseCustomDragSource && dragDropAdvisor.DragSource != AssociatedObject)
                throw new ArgumentException("IDragSourceAdvisor is expected.");

            AttachDragEvents(dragDropAdvisor.DragSource);
        }

        /// <summary>
        /// Called when [drop target advisor changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        /// <exception cref="ArgumentException"></exception>
        private static void OnDropTargetAdvisorChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Mirrors the drag-source callback for drop targets: an unchanged value returns early,
            // the old advisor is detached and unsubscribed, and a new advisor is attached either
            // to its own target or to the AssociatedObject.
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            IDropTargetAdvisor oldDropAdvisor = e.OldValue as IDropTargetAdvisor;
            IDropTargetAdvisor newDropAdvisor = e.NewValue as IDropTargetAdvisor;

            CategoryTreeViewItemDragDropBehavior behavior = sender as CategoryTreeViewItemDragDropBehavior;
            if (oldDropAdvisor != null)
            {
                if (oldDropAdvisor.DropTarget != null)
                {
                    behavior.DetachDropEvents(oldDropAdvisor.DropTarget);
                }

                oldDropAdvisor.DropTargetChanged -= new EventHandler(behavior.OldDropTargetAdvisor_DropTargetChanged);
            }

            if (newDropAdvisor == null)
            {
                return;
            }

            if (behavior.UseCustomDropTarget)
            {
                if (newDropAdvisor.DropTarget != null)
                {
                    behavior.AttachDropEvents(newDropAdvisor.DropTarget);
                }
            }
            else
            {
                if (newDropAdvisor.DropTarget != null)
                {
                    throw new ArgumentException("The drop target must not be null.");
                }

                if (behavior.AssociatedObject != null)
                {
                    newDropAdvisor.DropTarget = (FrameworkElement)behavior.AssociatedObject;

                    // Both feedback elements get the target's DataContext, so bindings inside them
                    // resolve against the same data as the tree node.
                    if (newDropAdvisor.DropFeedbackForInvalidData != null)
                    {
                        newDropAdvisor.DropFeedbackForInvalidData.DataContext = newDropAdvisor.DropTarget.DataContext;
                    }

                    if (newDropAdvisor.DropFeedbackForValidData != null)
                    {
                        newDropAdvisor.DropFeedbackForValidData.DataContext = newDropAdvisor.DropTarget.DataContext;
                    }

                    behavior.AttachDropEvents(newDropAdvisor.DropTarget);
                }
            }

            // Subscribed in both branches so later DropTarget changes go through
            // OldDropTargetAdvisor_DropTargetChanged.
            newDropAdvisor.DropTargetChanged += new EventHandler(behavior.OldDropTargetAdvisor_DropTargetChanged);
        }

        /// <summary>
        /// A null target detaches and returns. A non-custom advisor whose target is not the
        /// AssociatedObject throws; otherwise the drop events are attached to the new target.
        /// </summary>
        private void OldDropTargetAdvisor_DropTargetChanged(object sender, EventArgs e)
        {
            IDropTargetAdvisor dropAdvisor = sender as IDropTargetAdvisor;

            if (dropAdvisor.DropTarget == null)
            {
                DetachDropEvents(dropAdvisor.DropTarget);
                return;
            }

            if (!UseCustomDropTarget && dropAdvisor.DropTarget != AssociatedObject)
                throw new ArgumentException("IDropTargetAdvisor is expected.");

            AttachDropEvents(dropAdvisor.DropTarget);
        }
        /// <summary>
        /// After base setup, loads the "FolderIcon" resource. FindResource throws if the key is
        /// absent, and the as-cast yields null if the resource is not a Geometry.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            DropFeedbackIcon = Application.Current.FindResource("FolderIcon") as Geometry;
        }
        protected override void OnDragSourcePreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            //TreeViewItem的header和treeviewItem，这是在treeviewitem上监控鼠标，只处理header上的事件
            if (e.Source is ItemsPresenter)
            {
                return;
            }
            // Arms a drag and records where it began, relative to the header element that received
            // the press; the move handler measures distance from this point.
            isReadyForDrag = true;
            mStartPoint = e.GetPosition((IInputElement)e.Source);
        }

        /// <summary>
        /// Releasing the button disarms, so moving afterwards without a press starts nothing.
        /// </summary>
        protected override void OnDragSourcePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            base.OnDragSourcePreviewMouseLeftButtonUp(sender, e);
            isReadyForDrag = false;
        }

        protected override void OnDragSourcePreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Base processing runs first. Once mDraggedElt is set, later moves return at once, so
            // the first candidate is kept.
            base.OnDragSourcePreviewMouseMove(sender, e);

            if (mDraggedElt != null)
                return;

            if (!isReadyForDrag)
                return;

            var currentPosition = e.GetPosition((IInputElement)e.Source);

            // 计算当前鼠标位置和起始位置之间的偏移量
            Vector diff = mStartPoint - currentPosition;
            // The distance is the Euclidean length of the offset. Example: start (10,10), now
            // (13,14) gives 5, which is inside the range. A distance of 1 or less returns, and so
            // does 20 or more, so only a move between those bounds records a candidate.
            double offsetSize = diff.Length;

            if (offsetSize <= 1d)
                return;

            if (offsetSize >= 20d)
                return;

            var dragElt = (UIElement)e.Source;

            // A node whose editable box is in edit mode never becomes a drag candidate.
            var editableBox = dragElt.GetVisualChild<EditableBox>();
            if (editableBox is { IsInEditMode: true })
                return;

            // Hands the dragged element and its current position to the base-class fields; the
            // check at the top then stops later moves from replacing them.
            mDraggedElt = dragElt;
            mDragStartPoint = currentPosition;
        }

        /// <summary>
        /// Only events the wrapped item accepts are processed, and the feedback is updated before
        /// the base handler runs.
        /// </summary>
        protected override void OnDropTargetDragEnter(object sender, DragEventArgs e)
        {
            if (!ShouldFilterDragEvent(sender, e))
            {
                return;
            }
            UpdateDropFeedback(e);
            base.OnDropTargetDragEnter(sender, e);
        }
        /// <summary>
        /// The base handler runs only for accepted events, but ClearDropInfo always runs, so
        /// leaving resets the start point, ready flag and adorner.
        /// </summary>
        protected override void OnDropTargetDragLeave(object sender, DragEventArgs e)
        {
            if (ShouldFilterDragEvent(sender, e))
            {
                base.OnDropTargetDragLeave(sender, e);
            }
            ClearDropInfo();
        }
        /// <summary>
        /// For an accepted event, the steps run in order: feedback text, drop effects, adorner and
        /// expand timer, then base processing.
        /// </summary>
        protected override void OnDropTargetDragOver(object sender, DragEventArgs e)
        {
            if (!ShouldFilterDragEvent(sender, e))
            {
                return;
            }
            UpdateDropFeedback(e);
            UpdateEffects(e);
            DoExpandTreeViewItem(sender, e);
            base.OnDropTargetDragOver(sender, e);
        }

        /// <summary>
        /// As with leave, cleanup runs whether or not the base drop handler did.
        /// </summary>
        protected override void OnDropTargetDrop(object sender, DragEventArgs e)
        {
            if (ShouldFilterDragEvent(sender, e))
            {
                base.OnDropTargetDrop(sender, e);
            }
            ClearDropInfo();
        }

        /// <summary>
        /// 更新放置提示信息
        /// </summary>
        /// <param name="e">要拖拽的数据.</param>
        private void UpdateDropFeedback(DragEventArgs e)
        {
            // One of two fixed strings is chosen by whether the dragged data holds a category. The
            // text is the node's name, or null when the DataContext is not a TreeNode.
            DropFeedbackOperationText = DragDropHelper.ContainsCategory(e.Data) ? "CategoryDropOperationText" : "ResourceDropOperationText";
            DropFeedbackText = (mTreeViewItem.DataContext as TreeNode)?.Name;
        }

        /// <summary>
        /// 判断拖放事件是否由当前树视图项处理
        /// </summary>
        /// <param name="sender">事件源.</param>
        /// <param name="e">要拖拽的数据.</param>
        private bool ShouldFilterDragEvent(object sender, DragEventArgs e)
        {
            // Returns true only when a wrapper exists and it agrees to handle this sender; callers
            // treat true as the signal to handle the event.
            if (mTreeViewItem == null)
            {
                return false;
            }
            return mTreeViewItem.ShouldHandleDragEvent(sender);
        }

        /// <summary>
        /// 执行i扩展树视图项操作
        /// </summary>
        /// <param name="sender">事件源.</param>
        /// <param name="e">要拖拽的数据.</param>
        private void DoExpandTreeViewItem(object sender, DragEventArgs e)
        {
            try
            {
                // Only category data or resource-to-category data gets an adorner or expansion;
                // any other data returns without either.
                if (!DragDropHelper.ContainsCategory(e.Data) && !DragDropHelper.ContainsResToCategory(e.Data))
                {
                    return;
                }
                // DragOver fires repeatedly, and this check means an adorner, and any expand timer
                // below, is created only on the first qualifying event after ClearDropInfo last
                // nulled the field.
                if (insertionAdorner != null)
                    return;

                // 创建插入适配器并附加到树视图项
                insertionAdorner = new TreeNodeInsertionAdorner(InsertionPosition.IntoItem, mTreeViewItem, mTreeViewItem.AssociatedObject);

                // An expanded node, or one with zero children, gets no timer. Example: a collapsed
                // node with 3 children reaches CreateExpandTreeViewItemTimer.
                if (mTreeViewItem.IsExpanded)
                {
                    return;
                }
                // 子项数量大于0时启动展开计时器
                if (mTreeViewItem.ChildrenCount <= 0)
                {
                    return;
                }
                CreateExpandTreeViewItemTimer();
            }
            catch (Exception ex)
            {
                // Any exception here is logged and swallowed, so the drag operation itself
                // continues.
                GlobalInfo.Log.Error("Drag目的地发生错误！请及时联系作者！", ex);
            }
        }

        /// <summary>
        /// 清除放置数据
        /// </summary>
        private void ClearDropInfo()
        {
            // Besides clearing the flag, this moves the start point far away; a distance measured
            // from it overflows toward infinity and fails the under-20 check.
            mStartPoint = new Point(double.MaxValue, double.MaxValue);
            isReadyForDrag = false;
            if (insertionAdorner != null)
            {
                insertionAdorner.Detach();
                insertionAdorner = null;
            }
        }

        /// <summary>
        /// 展开树形视图项
        /// </summary>
        protected override void ExpandTreeVIewItem()
        {
            // Base-class hook for expansion; here it only sets IsExpanded on the wrapped node.
            mTreeViewItem.IsExpanded = true;
        }
    }
}
