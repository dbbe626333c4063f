/*
 * Turns each tree item bound to a TreeNode into a drag source and drop target. The Loaded event
 * leads to OnLoaded, which queues EnsureBindings on the dispatcher. EnsureBindings builds a
 * drag-source advisor and a drop-target advisor, wraps them in a
 * CategoryTreeViewItemDragDropBehavior attached to the item, and stores that behavior.
 * CanExecuteDrop later reads the stored behavior's drop-target advisor.
 */
namespace LocalManagement.Utils.DragDropUtils.TreeUtils
{
    using BehaviorUtils;
    using CategoryDragDrop;
    using DragDropFeedback;
    using DropUtils;
    using Models;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;

    public class CategoryTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// Counts the children of the bound TreeNode, so a node with three children gives 3; any
        /// other DataContext, including null, gives 0.
        /// </summary>
        public int ChildrenCount => (this.DataContext as TreeNode)?.Children.Count ?? 0;

        /// <summary>
        /// Null until EnsureBindings runs for a TreeNode. Its null check stops a second load from
        /// building and attaching another behavior.
        /// </summary>
        private CategoryTreeViewItemDragDropBehavior _behaviorTypo;

        /// <summary>
        /// Each node, once loaded, becomes a drag source (its behavior is made in EnsureBindings).
        /// </summary>
        public CategoryTreeViewItem()
        {
            Loaded += OnLoaded;
        }

        /// <summary>
        /// The adorner layer the drop-insertion adorner of this item is drawn on.
        /// </summary>
        public System.Windows.Documents.AdornerLayer AssociatedObject => System.Windows.Documents.AdornerLayer.GetAdornerLayer(this);

        /// <summary>
        /// A drag event is handled by the item it was raised on.
        /// </summary>
        public bool ShouldHandleDragEvent(object sender) => ReferenceEquals(sender, this);

        public void EnterDropModeAction(object dataObj)
        {
        }

        private ICommand _enterCommand;
        private ICommand _leaveCommand;

        /// <summary>
        /// Refuses every drop until the behavior exists; after that, the drop-target advisor
        /// decides. An argument that is not a DataObject reaches the advisor as null.
        /// </summary>
        private bool CanExecuteDrop(object e)
        {
            DataObject dataObject = e as DataObject;
            if (this._behaviorTypo == null)
                return false;
            return this._behaviorTypo.DropTargetAdvisor.IsValidDataObject(dataObject);
        }
        private void ExecuteDrop(object e)
        {

        }
        private bool CanExecute(object e)
        {
            return true;
        }
        private void OnLoaded(object e, RoutedEventArgs i)
        {
            this.OnLoaded();
        }
        private void OnUnloaded(object e, RoutedEventArgs i)
        {
            this.OnUnloaded();
        }

        /// <summary>
        /// Child containers are also CategoryTreeViewItems, so every level of the tree gets the
        /// same drag-drop setup.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride() => new CategoryTreeViewItem();
        /// <summary>
        /// An item that is already a CategoryTreeViewItem serves as its own container and gets no
        /// wrapper.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item) => item is CategoryTreeViewItem;
        protected void OnLoaded()
        {
            // Queues the setup at Loaded priority instead of running it inside the Loaded handler.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(this.OnDispatcherLoaded));
        }
        protected void OnUnloaded()
        {
        }
        private void OnDispatcherLoaded()
        {
            this.EnsureBindings();
        }
        private void EnsureBindings()
        {
            // Items whose DataContext is not a TreeNode get no behavior, and CanExecuteDrop keeps
            // returning false for them.
            if (this.DataContext is TreeNode)
            {
                if (this._behaviorTypo == null)
                {
                    CategoryDragSourceAdvisor dragSourceAdvisor = new CategoryDragSourceAdvisor(this);
                    DropTargetAdvisor dropTargetAdvisor = new DropTargetAdvisor()
                    {
                        EnterDropMode = this._enterCommand,
                        LeaveDropMode = this._leaveCommand
                    };
                    // The path "DataContext" is read from the TreeNode captured now, not from this
                    // item. A later DataContext change on the item is not followed.
                    Binding binding = new Binding("DataContext")
                    {
                        Source = this.DataContext,
                        Mode = BindingMode.OneWay
                    };
                    BindingOperations.SetBinding(dropTargetAdvisor, DropTargetAdvisor.CompleteDropProperty, binding);
                    CategoryTreeViewItemDragDropBehavior behavior = new CategoryTreeViewItemDragDropBehavior(this);
                    behavior.DragSourceAdvisor = dragSourceAdvisor;
                    behavior.DropTargetAdvisor = dropTargetAdvisor;
                    behavior.Attach(this);
                    // The feedback view is made from the behavior after it is attached to this
                    // item.
                    dropTargetAdvisor.DropFeedbackForValidData = (FrameworkElement)DropFeedbackFactory.CreateFeedbackView(behavior);
                    this._behaviorTypo = behavior;
                }
            }
        }
        private void OnIsSelectedChanged(object e, EventArgs i)
        {
            // Scrolls the tree so that the item is visible.
            this.BringIntoView();
        }
        private void OnIsSelectedPropertyChanged(object e, DependencyPropertyChangedEventArgs i)
        {
        }
    }
}
