/*
 * Lets the user reorder menu entries by dragging them within one list box or between list boxes,
 * and tells a click apart from a drag. The mouse-down handler records the source list box and the
 * cursor position, then starts a blocking drag. The two drop handlers read that shared state. An
 * item drop moved less than 10 pixels from the start counts as a click and is passed to the view
 * model. Otherwise the item is swapped within its own list or moved to another list. The list
 * named listbox1 is held to about 12 entries, and its overflow goes back to the source list.
 */
using FirstPage.ViewModels;
using PelneZa;
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace FirstPage.Views
{
    /// <summary>
    /// MenuManageView.xaml 的交互逻辑
    /// </summary>
    public partial class MenuManageView : UserControl
    {
        /// <summary>
        /// Set by the mouse-down handler before each drag and read by both drop handlers, so a drop
        /// only works after a drag has started here.
        /// </summary>
        ListBox dragSourceListBox;
        /// <summary>
        /// Screen coordinates of the cursor when the drag began; (0,0) is treated as no recorded
        /// start.
        /// </summary>
        System.Windows.Point dragStartPoint;

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref System.Drawing.Point point);

        public MenuManageView()
        {
            InitializeComponent();
            Loaded += MenuManageView_Loaded;
        }

        private void MenuManageView_Loaded(object sender, RoutedEventArgs e)
        {
            listbox1.Focus();
        }

        private void ListBoxItem_Drop(object sender, DragEventArgs e)
        {
            var cursor = new System.Drawing.Point();
            GetCursorPos(ref cursor);
            if (Math.Abs(dragStartPoint.X) < 0.00001 && Math.Abs(dragStartPoint.Y) < 0.00001)
            {
                return;
            }

            // Both points come from GetCursorPos in screen pixels, so moving less than 10 pixels
            // on each axis counts as a click, not a drag.
            if (Math.Abs(cursor.X - dragStartPoint.X) < 10.0 && Math.Abs(cursor.Y - dragStartPoint.Y) < 10.0)
            {
                var vm = this.DataContext as MenuManageViewModel;
                if (null == vm)
                {
                    return;
                }
                var clickedItem = sender as ListBoxItem;
                vm.MenuClick(clickedItem != null ? clickedItem.DataContext : null);
                return;
            }

            var targetListBox = MImageWaterfallView.Tools.MImageHelper.GetVisualParent<ListBox>((ListBoxItem)sender);
            var source = e.Data.GetData(typeof(HomeMenuInfo)) as HomeMenuInfo;
            var target = ((ListBoxItem)sender).Content as HomeMenuInfo;
            // The item whose title matches this marker keeps its place and never takes a drop.
            if (target.Title == "FIXED_MENU_NAME")
            {
                return;
            }

            if (dragSourceListBox.Name == targetListBox.Name)
            {
                var currentList = dragSourceListBox.ItemsSource as ObservableCollection<HomeMenuInfo>;
                var unLoadIndex = currentList.IndexOf(source);
                var loadIndex = currentList.IndexOf(target);
                currentList.RemoveAt(unLoadIndex);
                currentList.Insert(unLoadIndex, target);
                currentList.RemoveAt(loadIndex);
                currentList.Insert(loadIndex, source);
                e.Handled = true;
                return;
            }

            var sourceList = dragSourceListBox.ItemsSource as ObservableCollection<HomeMenuInfo>;
            var sourceIndex = sourceList.IndexOf(source);
            sourceList.RemoveAt(sourceIndex);
            var targetList = targetListBox.ItemsSource as ObservableCollection<HomeMenuInfo>;
            var targetIndex = targetList.IndexOf(target);
            targetList.Insert(targetIndex, source);
            // Example: listbox1 holds 12 items and becomes 13 after the insert. The item at index
            // 11, next to the fixed last entry, moves to the end of the source list.
            if (targetListBox.Name == "listbox1" && targetList.Count > 12)
            {
                var overflow = targetList[targetList.Count - 2];
                targetList.Remove(overflow);
                sourceList.Add(overflow);
            }
            e.Handled = true;
        }

        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The button's Tag carries the fixed marker, and that entry never starts a drag.
            if (MImageWaterfallView.Tools.MImageHelper.GetVisualChild<Button>((ListBoxItem)sender).Tag.ToString() == "FIXED_MENU_NAME")
            {
                return;
            }
            if (!(sender is ListBoxItem))
            {
                return;
            }

            dragSourceListBox = MImageWaterfallView.Tools.MImageHelper.GetVisualParent<ListBox>((ListBoxItem)sender);
            if (!dragSourceListBox.AllowDrop)
            {
                return;
            }

            var item = sender as ListBoxItem;
            dragStartPoint = new System.Windows.Point(0.0, 0.0);
            var start = new System.Drawing.Point();
            GetCursorPos(ref start);
            dragStartPoint.X = start.X;
            dragStartPoint.Y = start.Y;
            // DoDragDrop blocks until the drop ends, so the code below runs after the drop
            // handlers.
            DragDrop.DoDragDrop(item, item.Content, DragDropEffects.Move);
            item.IsSelected = true;

            var end = new System.Drawing.Point();
            GetCursorPos(ref end);
            if (Math.Abs(dragStartPoint.X) < 0.00001 && Math.Abs(dragStartPoint.Y) < 0.00001)
            {
                return;
            }
            // After a real drag the mouse event is marked handled, so the item's button does not
            // also treat it as a click.
            if (Math.Abs(end.X - dragStartPoint.X) > 10.0 || Math.Abs(end.Y - dragStartPoint.Y) > 10.0)
            {
                e.Handled = true;
            }
        }

        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            var targetListBox = sender as ListBox;
            // Drops inside the same list are handled by the item drop handler.
            if (targetListBox.Name == dragSourceListBox.Name)
            {
                return;
            }

            var item = e.Data.GetData(typeof(HomeMenuInfo)) as HomeMenuInfo;
            var sourceList = dragSourceListBox.ItemsSource as ObservableCollection<HomeMenuInfo>;
            var sourceIndex = sourceList.IndexOf(item);
            sourceList.RemoveAt(sourceIndex);
            var targetList = targetListBox.ItemsSource as ObservableCollection<HomeMenuInfo>;

            if (targetListBox.Name != "listbox1")
            {
                targetList.Add(item);
                return;
            }
            if (targetList.Count < 1)
            {
                targetList.Insert(0, item);
                return;
            }
            if (targetList.Count < 12)
            {
                // Inserts before the last entry, so the entry that was last stays at the end.
                targetList.Insert(targetList.Count - 1, item);
                return;
            }

            // Example with 12 items: the item at index 10 is removed, leaving 11. The new item
            // goes in at index 9, and the removed one goes to the front of the source list.
            var overflow = targetList[targetList.Count - 2];
            targetList.Remove(overflow);
            targetList.Insert(targetList.Count - 2, item);
            sourceList.Insert(0, overflow);
        }
    }
}
