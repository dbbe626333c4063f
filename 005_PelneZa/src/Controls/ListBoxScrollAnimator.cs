/*
 * Adds animated scrolling to a ListBox by driving the base class's ScrollViewer. Assigning ListBox
 * hooks its unload, selection and container-generation events. When containers are generated, the
 * first selected item is scrolled to the top. When the selection changes, the last added item is
 * scrolled just into view. Unloaded removes all three handlers, so the animator stops reacting
 * until a ListBox is assigned again.
 */
using System;
using KuToolKit.Extensions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PelneZa.Controls
{
    /// <summary>
    /// 覆盖后添加滚动动画的ListBox
    /// </summary>
    public class ListBoxScrollAnimator : ScrollViewerAnimator
    {
        private ListBox listBox;

        public ListBox ListBox
        {
            get => listBox;
            set
            {
                listBox = value;
                // Only a non-null value hooks events; assigning null just clears the field.
                if (listBox != null)
                {
                    DelayScroll();
                }
            }
        }

        private void DelayScroll()
        {
            ListBox.Unloaded += this.ListBox_Unloaded;
            ListBox.SelectionChanged += new SelectionChangedEventHandler(this.ListBox_SelectionChanged);
            base.ScrollViewer = ListBox.GetScrollViewer();
            UpdateListBoxScrollPosition();
        }

        protected void UpdateListBoxScrollPosition()
        {
            // The hook is skipped when the generator is not an ItemContainerGenerator.
            if (ListBox.ItemContainerGenerator is ItemContainerGenerator generator)
            {
                generator.StatusChanged += this.ItemContainerGenerator_StatusChanged;
            }
        }

        private void ListBox_Unloaded(object sender, RoutedEventArgs e)
        {
            ListBox.Unloaded -= this.ListBox_Unloaded;
            ListBox.SelectionChanged -= this.ListBox_SelectionChanged;
            ListBox.ItemContainerGenerator.StatusChanged -= this.ItemContainerGenerator_StatusChanged;
        }

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // Only the ContainersGenerated status has containers to look up. With nothing selected
            // there is no scroll.
            if (ListBox.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                var selectedItem = ListBox.SelectedItems.OfType<object>().FirstOrDefault();
                if (selectedItem == null)
                {
                    return;
                }
                // alignToTop true moves the selected item to the top of the viewer. A negative
                // result means there is no container or no viewer, so nothing animates.
                double offset = base.AnimateScrollToItem(ListBox.ItemContainerGenerator.ContainerFromItem(selectedItem) as FrameworkElement, true);
                if (offset >= 0.0)
                {
                    base.AnimateScroll(offset, true);
                }
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var addedItem = e.AddedItems.OfType<object>().LastOrDefault();
            if (addedItem == null)
            {
                return;
            }
            // alignToTop false scrolls only as far as needed. -1 means the item is already fully
            // visible or has no realized container.
            double offset = base.AnimateScrollToItem(ListBox.ItemContainerGenerator.ContainerFromItem(addedItem) as FrameworkElement, false);
            if (offset >= 0.0)
            {
                base.AnimateScroll(offset, false);
            }
        }
    }
}
