using App.Scrolling;
using DragDropFeedback;
using LocalManagement.Models;
using LocalManagement.Utils.DragDropUtils.AdornerUtils;
using LocalManagement.Utils.DragDropUtils.DragUtils;
using LocalManagement.Utils.DragDropUtils.DropUtils;
using LocalManagement.Utils.DragDropUtils.Enums;
using LocalManagement.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
    using Geometry = System.Windows.Media.Geometry;
    // <summary>
    /// 资源管理器分类树视图拖拽操作实现
    /// </summary>
    public class CategorysTreeViewDragDropBehavior : FrameworkElementDragDropBehaviorBase
    {
        #region Constructors
        // <summary>
        /// Static constructor
        /// </summary>
        static CategorysTreeViewDragDropBehavior()
        {
        }

        // <summary>
        /// Initializes a new instance of the class
        /// </summary>
        public CategorysTreeViewDragDropBehavior ()
        {
        }

        #endregion

        #region Fields

        // <summary> Identifies the DragSourceAdvisorProperty </summary>
        public static readonly DependencyProperty DragSourceAdvisorProperty = DependencyProperty.Register("DragSourceAdvisor", typeof(IDragSourceAdvisor), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(DragSourceAdvisorPropertyChanged));

        // <summary> Identifies the UseCustomDragSource property </summary>
        public static readonly DependencyProperty UseCustomDragSourceProperty = DependencyProperty.Register("UseCustomDragSource", typeof(bool), typeof(CategorysTreeViewDragDropBehavior));

        // <summary> Identifies the DropTargetAdvisorProperty </summary>
        public static readonly DependencyProperty DropTargetAdvisorProperty = DependencyProperty.Register("DropTargetAdvisor", typeof(IDropTargetAdvisor), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(DropTargetAdvisorPropertyChanged));

        // <summary> Identifies the UseCustomDropTargetProperty </summary>
        public static readonly DependencyProperty UseCustomDropTargetProperty = DependencyProperty.Register("UseCustomDropTarget", typeof(bool), typeof(CategorysTreeViewDragDropBehavior));

        // <summary> Identifies the IsItemInserter property </summary>
        public static readonly DependencyProperty IsItemInserterProperty = DependencyProperty.Register("IsItemInserter", typeof(bool), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(false));

        // <summary> Identifies the dependency TargetItemsControlProperty </summary>
        public static readonly DependencyProperty TargetItemsControlProperty = DependencyProperty.Register("TargetItemsControl", typeof(ItemsControl), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(default(ItemsControl)));

        // <summary> Identifies the dependency InsertPositionProperty </summary>
        public static readonly DependencyProperty InsertPositionProperty = DependencyProperty.Register("InsertPosition", typeof(InsertionPosition), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(InsertionPosition.AboveItem));

        // <summary> Identifies the dependency DropTargetItemDataContextProperty </summary>
        public static readonly DependencyProperty DropTargetItemDataContextProperty = DependencyProperty.Register("DropTargetItemDataContext", typeof(object), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(default(object)));

        // <summary> Identifies the dependency DropFeedbackIconProperty </summary>
        public static readonly DependencyProperty DropFeedbackIconProperty = DependencyProperty.Register("DropFeedbackIcon", typeof(Geometry), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(default(Geometry)));

        // <summary> Identifies the dependency DropFeedbackOperationTextProperty </summary>
        public static readonly DependencyProperty DropFeedbackOperationTextProperty = DependencyProperty.Register("DropFeedbackOperationText", typeof(string), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(string.Empty));

        // <summary> Identifies the dependency DropFeedbackTextProperty </summary>
        public static readonly DependencyProperty DropFeedbackTextProperty = DependencyProperty.Register("DropFeedbackText", typeof(string), typeof(CategorysTreeViewDragDropBehavior), new PropertyMetadata(string.Empty));

        // <summary> Insertion line adorner of the hovered tree node </summary>
        private TreeNodeInsertionAdorner itemInserterAdorner;

        // <summary> Tracker of the tree node the item is dropped into </summary>
        private DragTracker dragTracker;

        #endregion

        #region Override Properties

        /// <summary>
        /// The mouse cursor to use when dragging
        /// </summary>
        protected override Cursor OverrideCursor
        {
            get { return null; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the DragSourceAdvisor
        /// </summary>
        public override IDragSourceAdvisor DragSourceAdvisor
        {
            get { return (IDragSourceAdvisor)GetValue(DragSourceAdvisorProperty); }
            set { SetValue(DragSourceAdvisorProperty, value); }
        }

        /// <summary>
        /// Gets or sets UseCustomDragSource
        /// </summary>
        public override bool UseCustomDragSource
        {
            get { return (bool)GetValue(UseCustomDragSourceProperty); }
            set { SetValue(UseCustomDragSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DragDropHandler
        /// </summary>
        public override IDropTargetAdvisor DropTargetAdvisor
        {
            get { return (IDropTargetAdvisor)GetValue(DropTargetAdvisorProperty); }
            set { SetValue(DropTargetAdvisorProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets UseCustomDropHandlers
        /// </summary>
        public override bool UseCustomDropTarget
        {
            get { return (bool)GetValue(UseCustomDropTargetProperty); }
            set { SetValue(UseCustomDropTargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the behavior is an item inserter
        /// </summary>
        public bool IsItemInserter
        {
            get { return (bool)GetValue(IsItemInserterProperty); }
            set { SetValue(IsItemInserterProperty, value); }
        }

        /// <summary> Gets or sets the dependency TargetItemsControlProperty
        /// </summary>
        public ItemsControl TargetItemsControl
        {
            get { return (ItemsControl)GetValue(TargetItemsControlProperty); }
            set { SetValue(TargetItemsControlProperty, value); }
        }

        /// <summary> Gets or sets the dependency InsertPositionProperty
        /// </summary>
        public InsertionPosition InsertPosition
        {
            get { return (InsertionPosition)GetValue(InsertPositionProperty); }
            set { SetValue(InsertPositionProperty, value); }
        }

        /// <summary> Gets or sets the dependency DropHandlerItemDataContextProperty
        /// </summary>
        public object DropTargetItemDataContext
        {
            get { return GetValue(DropTargetItemDataContextProperty); }
            set { SetValue(DropTargetItemDataContextProperty, value); }
        }

        /// <summary> Gets or sets the dependency DropFeedbackIconProperty
        /// </summary>
        public Geometry DropFeedbackIcon
        {
            get { return (Geometry)GetValue(DropFeedbackIconProperty); }
            set { SetValue(DropFeedbackIconProperty, value); }
        }

        /// <summary> Gets or sets the dependency DropFeedbackOperationTextProperty
        /// </summary>
        public string DropFeedbackOperationText
        {
            get { return (string)GetValue(DropFeedbackOperationTextProperty); }
            set { SetValue(DropFeedbackOperationTextProperty, value); }
        }

        /// <summary> Gets or sets the dependency DropFeedbackTextProperty
        /// </summary>
        public string DropFeedbackText
        {
            get { return (string)GetValue(DropFeedbackTextProperty); }
            set { SetValue(DropFeedbackTextProperty, value); }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns whether the drag data is valid for the drop target
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool ValidateData(IDataObject e)
        {
            // Only category payloads and resources headed for a category are accepted. Every drag
            // handler here refuses any other data.
            if (DragDropHelper.ContainsCategory(e) || DragDropHelper.ContainsResToCategory(e))
                return true;
            return false;
        }

        /// <summary>
        /// Binds the drop feedback views of the advisor to the data context of its drop target
        /// </summary>
        /// <param name="advisor"></param>
        private void SetupDropFeedback(IDropTargetAdvisor advisor)
        {
            // advisor.DropTarget must be set, because both feedback views take its DataContext. A
            // supplied valid-data view is used as is.
            if (advisor.DropFeedbackForInvalidData != null)
            {
                advisor.DropFeedbackForInvalidData.DataContext = advisor.DropTarget.DataContext;
            }

            if (advisor.DropFeedbackForValidData != null)
            {
                advisor.DropFeedbackForValidData.DataContext = advisor.DropTarget.DataContext;
                return;
            }

            // create a feedback view when the advisor has none
            DropTargetAdvisor dropTargetAdvisor = advisor as DropTargetAdvisor;

            if (dropTargetAdvisor == null)
                return;

            // Only the concrete DropTargetAdvisor gets a factory-made view. Other
            // IDropTargetAdvisor implementations without a valid-data view show none.
            dropTargetAdvisor.DropFeedbackForValidData = (FrameworkElement)DropFeedbackFactory.CreateFeedbackView(this);
            dropTargetAdvisor.DropFeedbackForValidData.DataContext = advisor.DropTarget.DataContext;
        }

        #endregion // Internal Methods

        #region Event Handlers

        /// <summary>
        /// Handles DragSourceChanged
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void DragSourceAdvisorPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            CategorysTreeViewDragDropBehavior behavior = d as CategorysTreeViewDragDropBehavior;

            // if there was an old advisor...
            if (e.OldValue != null)
            {
                IDragSourceAdvisor oldAdvisor = e.OldValue as IDragSourceAdvisor;

                // if the old one has an element...
                if (oldAdvisor.DragSource != null)
                {
                    // detach drag events from it
                    behavior.DetachDragEvents(oldAdvisor.DragSource);
                }

                // The old advisor's events and handler are removed before the new one is wired, so
                // only one advisor at a time drives the drag events.
                oldAdvisor.DragSourceChanged -= behavior.OnDragSourcePropertyChanged;
            }

            if (e.NewValue == null)
                return;

            // The new advisor is subscribed only after its source is set up, so that assignment
            // does not reach OnDragSourcePropertyChanged.
            IDragSourceAdvisor newAdvisor = e.NewValue as IDragSourceAdvisor;

            if (behavior.UseCustomDragSource)
            {
                // the new provider manages its own source
                if (newAdvisor.DragSource != null)
                {
                    behavior.AttachDragEvents(newAdvisor.DragSource);
                }
            }
            else
            {
                // Without custom sources the behavior owns the source. The new advisor must arrive
                // without one, or an ArgumentException is thrown, and it then gets
                // AssociatedObject as its source. While the behavior is not attached yet, the
                // source stays unset.
                if (newAdvisor.DragSource != null)
                    throw new ArgumentException(userCtrlRes.Behavior_DragSourceAdvisor_cannot_be_null);

                if (behavior.AssociatedObject != null)
                {
                    // set it's source to the element
                    newAdvisor.DragSource = behavior.AssociatedObject;

                    // attach drag events to the new source
                    behavior.AttachDragEvents(newAdvisor.DragSource);
                }
            }

			// Handle source changed
			newAdvisor.DragSourceChanged += behavior.OnDragSourcePropertyChanged;
        }

        /// <summary>
        /// Handles drag source changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnDragSourcePropertyChanged(object sender, EventArgs e)
        {
			IDragSourceAdvisor advisor = sender as IDragSourceAdvisor;

			// the source is null, so detach
			if (advisor.DragSource == null)
			{
				DetachDragEvents(advisor.DragSource);
				return;
			}

			// if automanagement is on, the source must be the element
			if (UseCustomDragSource == false && advisor.DragSource != AssociatedObject)
				throw new ArgumentException(userCtrlRes.Behavior_DragSourceAdvisor_cannot_be_null);

			AttachDragEvents(advisor.DragSource);
        }

        
        /// <summary>
        /// Handles DropHandlerChanged
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void DropTargetAdvisorPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            CategorysTreeViewDragDropBehavior behavior = d as CategorysTreeViewDragDropBehavior;

            // if there was an old advisor...
            if (e.OldValue != null)
            {
                IDropTargetAdvisor oldAdvisor = e.OldValue as IDropTargetAdvisor;

                // if the old one has a target...
                if (oldAdvisor.DropTarget != null)
                {
                    // detach drop events from it
                    behavior.DetachDropEvents(oldAdvisor.DropTarget);
                }

                oldAdvisor.DropTargetChanged -= behavior.OnDropTargetChanged;
            }

            if (e.NewValue == null)
                return;

            IDropTargetAdvisor newAdvisor = e.NewValue as IDropTargetAdvisor;

            if (behavior.UseCustomDropTarget)
            {
                // if the new provider has a target, attach drop events to it
                if (newAdvisor.DropTarget != null)
                {
                    // Feedback views get their DataContext before drop events are attached, so the
                    // first drag event already sees it.
                    behavior.SetupDropFeedback(newAdvisor);
                    behavior.AttachDropEvents(newAdvisor.DropTarget);
                }
            }
            else
            {
                // With UseCustomDropTarget off, the new advisor must arrive without a target, or
                // an ArgumentException is thrown. Its target becomes AssociatedObject once the
                // behavior is attached.
                if (newAdvisor.DropTarget != null)
                    throw new ArgumentException(userCtrlRes.Behavior_DragSourceAdvisor_cannot_be_null);

                if (behavior.AssociatedObject != null)
                {
                    // set it's target to the element
                    newAdvisor.DropTarget = behavior.AssociatedObject;
                    behavior.SetupDropFeedback(newAdvisor);
                }
            }

            // Subscribed after the target is assigned, so that assignment does not reach
            // OnDropTargetChanged.
            newAdvisor.DropTargetChanged += behavior.OnDropTargetChanged;
        }

        /// <summary>
        /// Handles drop target property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnDropTargetChanged(object sender, EventArgs e)
        {
			IDropTargetAdvisor advisor = sender as IDropTargetAdvisor;

			// the target is null, so detach
			if (advisor.DropTarget == null)
			{
				DetachDropEvents(advisor.DropTarget);
				return;
			}

			// if we are not managing drop targets ourselves, the target must be the element
			if (UseCustomDropTarget == false && advisor.DropTarget != AssociatedObject)
				throw new ArgumentException(userCtrlRes.Behavior_DragSourceAdvisor_cannot_be_null);

			// As above, the feedback DataContext is set before the drop events are attached.
			SetupDropFeedback(advisor);
			AttachDropEvents(advisor.DropTarget);
        }

        #endregion

        #region Tree Overrides Of Base Behavior Methods

        /// <summary>
        /// Updates the insert position and its adorners for the hovered tree node
        /// </summary>
        /// <param name="element"></param>
        /// <param name="ev"></param>
        private void HandleDragOver(FrameworkElement element, DragEventArgs ev)
        {
            TreeViewItem item = null;

            if (ValidateData(ev.Data))
            {
                // TargetItemsControl must be set whenever IsItemInserter is on and the data is
                // valid. Items counts only top-level nodes. On an empty tree no item is found, and
                // InsertPosition keeps its previous value.
                int count = TargetItemsControl.Items.Count;

                if (count > 0)
                {
                    item = GetHoveredTreeViewItem(ev);

                    if (item == null)
                    {
                        // not over a node, so insert below the last one
                        InsertPosition = InsertionPosition.BelowItem;
                        // When there are nodes but none is under the pointer, the drop goes below
                        // the last top-level node, not below its last visible descendant.
                        // ContainerFromIndex returns null when that container has not been
                        // generated, and then this pass shows no adorner or feedback.
                        item = TargetItemsControl.ItemContainerGenerator.ContainerFromIndex(count - 1) as TreeViewItem;
                    }
                    else
                    {
                        InsertPosition = GetInsertPosition(item, ev);
                    }
                }
            }
            else
            {
                // This overrides the effects that UpdateDropEffects set just before, so data the
                // tree does not accept shows no drop.
                ev.Effects = DragDropEffects.None;
            }

            // if there is no adorner create one
            if (itemInserterAdorner != null)
            {
                // An existing adorner only receives the new position. A new one is created only
                // after RemoveInsertionAdorner has cleared the field on leave or drop.
                itemInserterAdorner.InsertPosition = InsertPosition;
            }
            else if (item != null)
            {
                itemInserterAdorner = new TreeNodeInsertionAdorner(InsertPosition, item, AdornerLayer.GetAdornerLayer(item));
            }

            if (item == null)
                return;

            UpdateInsertionFeedback(item, ev);
            // Set only when a node is found, so over an empty tree it keeps the last hovered node.
            DropTargetItemDataContext = item.DataContext;

            // The tracker is shown only for drops into a node.
            if (InsertPosition == InsertionPosition.IntoItem)
            {
                ShowDragTracker(item);
            }
        }
        /// <summary>
        /// 追加拖拽处理
        /// </summary>
        /// <param name="ev"></param>
        private void ScrollIntoView(DragEventArgs ev)
        {
            // Auto-scroll needs TargetItemsControl. Without it the drag still runs, but the tree
            // does not scroll.
            if (TargetItemsControl == null)
                return;
            // 开始自动滚动
            ScrollAssist.AutoScrollToPointer(TargetItemsControl, ev);
        }

        /// <summary>
        /// Handles the event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnDropTargetPreviewDragEnter(object sender, DragEventArgs e)
        {
            base.OnDropTargetPreviewDragEnter(sender, e);
            e.Handled = ValidateData(e.Data);
        }

        /// <summary>
        /// Handles the event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnDropTargetPreviewDragOver(object sender, DragEventArgs e)
        {
            // Effects are computed first so that HandleDragOver can still force None for data this
            // tree does not accept.
            UpdateDropEffects(e);
            FrameworkElement element = (FrameworkElement)sender;

            // IsItemInserter defaults to false. In that case no insert position, insertion
            // adorner, feedback text or tracker is updated; only the preview adorner moves and the
            // tree scrolls.
            if (IsItemInserter)
            {
                HandleDragOver(element, e);
            }

            // override position, so we can place a line using the same adorner
            PositionAdorner(e.GetPosition(element));
            ScrollIntoView(e);

            // Valid data marks the event handled, which also marks the paired DragOver as handled.
            // Other data keeps routing.
            e.Handled = ValidateData(e.Data);
        }

        /// <summary>
        /// Handles the event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnDropTargetPreviewDragLeave(object sender, DragEventArgs e)
        {
            UpdateDropEffects(e);
            // PreviewDragLeave also routes through here when the pointer leaves an inner element
            // of the tree. So every adorner and the tracker are removed here and rebuilt on the
            // next DragOver.
            RemovePreviewAdorner();
            RemoveInsertionAdorner();
            RemoveDragTracker();
            DropTargetAdvisor.LeaveDropMode();
            e.Handled = ValidateData(e.Data);
        }

        /// <summary>
        /// Handles the event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnDropTargetPreviewDrop(object sender, DragEventArgs e)
        {
            UpdateDropEffects(e);

            // Visual cleanup runs before CompleteDrop, so the adorners and the tracker are already
            // gone if the advisor's drop handling throws. DropTargetAdvisor must be set.
            RemovePreviewAdorner();
            RemoveInsertionAdorner();
            RemoveDragTracker();

            DropTargetAdvisor.CompleteDrop(e.Data);
            DropTargetAdvisor.LeaveDropMode();

            e.Handled = ValidateData(e.Data);
        }


        #endregion // Tree Overrides Of Base Behavior Methods

        #region Tree Methods And Members

        //
        // Summary:
        //     Sets the drop feedback icon and texts for the hovered TreeViewItem.
        private void UpdateInsertionFeedback(TreeViewItem item, DragEventArgs e)
        {
            TreeNode el = item.DataContext as TreeNode;

            if (el == null)
                return;

            // A resource dropped on the tree always shows the hovered node's name, whatever
            // InsertPosition is.
            if (DragDropHelper.ContainsResToCategory(e.Data))
            {
                DropFeedbackOperationText = "DragDrop.DropMessage.Move";
                // FindResource throws when the key is missing from the application resources, so
                // both icon lookups need the key to exist.
                DropFeedbackIcon = Application.Current.FindResource("DragDrop.DropIcon.Move") as Geometry;
                DropFeedbackText = el.Name;
                return;
            }

            if (!DragDropHelper.ContainsCategory(e.Data))
                return;

            DropFeedbackOperationText = "DragDrop.DropMessage.Move";
            DropFeedbackIcon = Application.Current.FindResource("DragDrop.DropIcon.Move") as Geometry;

            // Placing a category above or below a root node appends it at root level. Above or
            // below a child node, it lands under that child's parent, so the parent's name is
            // shown. Dropping into a node always shows the node's own name.
            if (el.Parent == null)
            {
                if (InsertPosition == InsertionPosition.IntoItem)
                {
                    DropFeedbackText = el.Name;
                }
                else
                {
                    DropFeedbackText = "DragDrop.DropMessage.Append";
                }
            }
            else if (InsertPosition == InsertionPosition.IntoItem)
            {
                DropFeedbackText = el.Name;
            }
            else
            {
                DropFeedbackText = el.Parent.Name;
            }
        }

        //
        // Summary:
        //     Shows the drag tracker on the TreeViewItem.
        private void ShowDragTracker(TreeViewItem item)
        {
            // the tracker is already on this item
            if (dragTracker != null && dragTracker.owner == item)
                return;

            // DragOver fires repeatedly, so a tracker is rebuilt only when the hovered node
            // changes. Each tracker made here is detached at once and attached again in
            // RemoveDragTracker; keep that pair together.
            RemoveDragTracker();
            dragTracker = new DragTracker(item);
            dragTracker.Detach();
        }

        //
        // Summary:
        //     Remove the drag tracker.
        private void RemoveDragTracker()
        {
            if (dragTracker != null)
            {
                dragTracker.Attach();
                dragTracker = null;
            }
        }

        //
        // Summary:
        //     Remove item inserter adorner.
        private void RemoveInsertionAdorner()
        {
            if (itemInserterAdorner != null)
            {
                itemInserterAdorner.Detach();
                itemInserterAdorner = null;
            }
        }

        //
        // Summary:
        //     Get the Item Insert Position.
        //
        // Parameters:
        //   item:
        //     TreeViewItem instance.
        //
        //   e:
        //     DragEventArgs instance.
        private InsertionPosition GetInsertPosition(TreeViewItem item, DragEventArgs e)
        {
            var position = e.GetPosition(item);

            // The node's height is split into three bands. The top 20% means above, 20% to 60%
            // means into, and the rest means below. For an ActualHeight of 30, a Y below 6 is
            // above, 6 up to 18 is into, and 18 or more is below. An expanded TreeViewItem's
            // height includes its child rows, so the bands cover the whole subtree, not only the
            // header.
            if (position.Y < item.ActualHeight * 0.2)
            {
                return InsertionPosition.AboveItem;
            }
            else if (position.Y < item.ActualHeight * 0.6)
            {
                return InsertionPosition.IntoItem;
            }
            else
            {
                return InsertionPosition.BelowItem;
            }
        }

        //
        // Summary:
        //     Get the TreeViewItem instance which is the mouse position.
        //
        // Parameters:
        //   e:
        //     DragEventArgs instance.
        private TreeViewItem GetHoveredTreeViewItem(DragEventArgs e)
        {
            // Starts at the top-level container that holds the hit element. It then steps into
            // expanded nodes until no child container holds it, so the deepest node under the
            // pointer is returned. A collapsed node ends the walk. Null means the pointer is not
            // over any top-level node.
            var visualHit = e.OriginalSource as DependencyObject;
            TreeViewItem found = TargetItemsControl.ContainerFromElement(visualHit) as TreeViewItem;
            TreeViewItem con = found;
            while (con != null && con.IsExpanded)
            {
                found = con.ContainerFromElement(visualHit) as TreeViewItem;
                if (found == null)
                {
                    break;
                }

                con = found;
            }

            return con;
        }

        #endregion

        #region Base Member Overrides

        /// <summary>
        /// Called to position the adorner
        /// </summary>
        /// <param name="pos"></param>
        protected override void PositionAdorner(Point pos)
        {
            if (mDropPreviewAdorner != null)
            {
                // Places the preview 5 units right of and 20 units above the pointer, in the
                // element's coordinates. A pointer at (100, 50) puts it at (105, 30).
                mDropPreviewAdorner.PositionX = pos.X + 5;
                mDropPreviewAdorner.PositionY = pos.Y - 20;

                mDropPreviewAdorner.InvalidateVisual();
            }
        }

        #endregion
    }
}
