using System;
using System.Windows;
using System.Windows.Controls;
using LocalManagement.Models;
using LocalManagement.Utils.DragDropUtils;
using LocalManagement.Utils.DragDropUtils.DragUtils;
using LocalManagement.Utils.DragDropUtils.TreeUtils;

namespace CategoryDragDrop
{
    /// <summary>
    /// Advisor that allows a category tree node to be dragged
    /// </summary>
    class CategoryDragSourceAdvisor : Freezable, IDragSourceAdvisor
    {
        /// <summary>
        /// Resolved once, the first time this type is used, so an application with a
        /// "GridTextColor" resource must already exist by then.
        /// </summary>
        private static readonly object GridTextBrush = System.Windows.Application.Current.FindResource("GridTextColor");

        private readonly CategoryTreeViewItem SourceItem;

        #region Properties

        #region DataObject (read-only)

        /// <summary>
        /// A new DataObject is built on every read, so it always reflects the item's current
        /// DataContext.
        /// </summary>
        public DataObject DragData => DragDropHelper.CreateDataObjectForCategory(NodeData);

        #endregion

        #region DragSource

        /// <summary>
        /// The UIElement that's being dragged inside a drag operation
        /// </summary>
        /// 
        private object DragElement;
        public FrameworkElement DragSource
        {
            get
            {
                return (FrameworkElement)DragElement;
            }
            set
            {
                DragElement = value;
                // The event is raised on every assignment, even when the same element is assigned
                // again.
                OnDragSourceChanged();
            }
        }

        #endregion

        #region SupportedEffects

        /// <summary>
        /// Effects supported by the drag advisor
        /// </summary>
        public DragDropEffects SupportedEffects
        {
            get
            {
                // Scroll lets a target scroll while the node is held over it.
                return DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll;
            }
        }

        #endregion

        #region IsDragFeedbackSupported

        /// <summary>
        /// The advisor supplies its own drag feedback visual.
        /// </summary>
        public bool IsDragFeedbackSupported
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region DragFeedback

        /// <summary>
        /// Returns a custom designed UIElement that's used as feedback visualizer
        /// during the drag operation
        /// </summary>
        public FrameworkElement DragFeedback
        {
            get
            {
                // A new visual is built on each read, so callers should read this once per drag.
                return CreateCategoryDragElement();
            }
        }

        #endregion

        #endregion

        #region Events

        public event EventHandler DragSourceChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new category node advisor
        /// </summary>
        /// <param name="dragSource"></param>
        public CategoryDragSourceAdvisor(CategoryTreeViewItem dragSource)
        {
            this.SourceItem = dragSource;
            return;
        }

        #endregion

        #region Methods

        #region FinishDrag

        /// <summary>
        /// Performs actions after the drag resulted in a drop action etc.
        /// </summary>
        /// <param name="effect"></param>
        public void FinishDrag(DragDropEffects effect)
        {
            // The source tree is not changed here, whatever effect the drop reports.
            return;
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a draggable category so the user can see that he's dragging a 
        /// category node around.
        /// </summary>
        /// <returns>A UIElement</returns>
        private FrameworkElement CreateCategoryDragElement()
        {
            TextBlock toBlock = new TextBlock();
            toBlock.Text = (string)ResourceStrings.ResourceLookup.GetResource(31882);
            toBlock.FontSize = 12;
            toBlock.Margin = new Thickness(5, 2, 10, 2);
            toBlock.Foreground = GridTextBrush as System.Windows.Media.Brush;
            toBlock.VerticalAlignment = VerticalAlignment.Center;

            TextBlock fromBlock = new TextBlock();
            // The name is null when the item holds no TreeNode, and the TextBlock then shows
            // nothing.
            fromBlock.Text = NodeData?.Name;
            fromBlock.FontSize = 11;
            fromBlock.Margin = new Thickness(27, 2, 10, 2);
            fromBlock.Foreground = GridTextBrush as System.Windows.Media.Brush;
            fromBlock.HorizontalAlignment = HorizontalAlignment.Left;
            fromBlock.VerticalAlignment = VerticalAlignment.Center;

            Grid b = new Grid();
            b.Margin = new Thickness(15, 0, 0, 0);
            b.Background = System.Windows.Media.Brushes.Transparent;
            // Both blocks share the grid's single cell, so their margins and alignment keep the
            // label and the name from overlapping.
            b.Children.Add(toBlock);
            b.Children.Add(fromBlock);

            return b;
        }



        private TreeNode NodeData
        {
            get
            {
                // The "as" cast gives null when the DataContext is not a TreeNode, and every
                // caller of NodeData accepts a null result.
                TreeNode node = this.SourceItem.DataContext as TreeNode;

                if (node != null)
                {
                    return (TreeNode)node;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Raises the DragSourceChanged event
        /// </summary>
        private void OnDragSourceChanged()
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot cause a null invocation.
            EventHandler handler = this.DragSourceChanged;
            if (null != handler)
                handler(this, EventArgs.Empty);
        }
        protected override Freezable CreateInstanceCore()
        {
            // Freezable needs this factory for cloning and freezing. The new instance has no
            // source item.
            Freezable categoryDragSourceAdvisor = new CategoryDragSourceAdvisor(null);
            return categoryDragSourceAdvisor;
        }
        #endregion
    }
}
