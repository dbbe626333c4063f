/*
 * Handles the code-behind for a search view that lets menu entries be dragged within a list or
 * between lists, and manages a search popup. The drag-over handler swaps or moves HomeMenuInfo
 * items as the pointer passes over list items, and the drop handler moves an item into another
 * list. Both work on the ObservableCollection behind each ListBox's ItemsSource, so the bound
 * lists update as items are moved. They share the _sourceListBox and _startPoint fields. The
 * remaining handlers open the popup, keep it open during clicks and select the search text.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelneZa;
using PelneZa.Models;

namespace FirstPage.Views
{
    /// <summary>
    /// HomePageSearchView.xaml 的交互逻辑
    /// </summary>
    public partial class HomePageSearchView : UserControl
    {
        /// <summary>
        /// The list a drag started from; its Name is compared with the target list's Name to tell a
        /// reorder within one list from a move between lists.
        /// </summary>
        private ListBox _sourceListBox;
        /// <summary>
        /// Screen position where a drag began, compared against the current cursor position to
        /// ignore small movements.
        /// </summary>
        private System.Windows.Point _startPoint;

        public HomePageSearchView()
        {
            InitializeComponent();
        }

        private void LocalListBox_Drop(object sender, DragEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            // Dropping onto the list the item came from changes nothing here, because reordering
            // within a list happens during drag-over.
            if (listBox.Name == _sourceListBox.Name)
            {
                return;
            }

            HomeMenuInfo menuInfo = e.Data.GetData(typeof(HomeMenuInfo)) as HomeMenuInfo;
            var menuInfos1 = _sourceListBox.ItemsSource as ObservableCollection<HomeMenuInfo>;
            int index = menuInfos1.IndexOf(menuInfo);
            menuInfos1.RemoveAt(index);

            ObservableCollection<HomeMenuInfo> menuInfos = listBox.ItemsSource as ObservableCollection<HomeMenuInfo>;
            // In the header list, a dropped item goes before the last two entries, or first if
            // fewer than two exist. For example, with 5 items it is inserted at index 3.
            if (listBox.Name == "PART_Header_Listbox")
            {
                if (menuInfos.Count < 2)
                {
                    menuInfos.Insert(0, menuInfo);
                }
                else
                {
                    menuInfos.Insert(menuInfos.Count - 2, menuInfo);
                }
                return;
            }

            menuInfos.Add(menuInfo);
        }

        private void LocalListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void LocalListBox_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void LocalListBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            System.Drawing.Point point = default;
            // The cursor is read in screen coordinates, so _startPoint must be in the same
            // coordinates.
            NativeMethods.GetCursorPos(ref point);

            // A start point at the origin counts as no drag in progress.
            if (Math.Abs(_startPoint.X) < 1e-05 && Math.Abs(_startPoint.Y) < 1e-05)
            {
                return;
            }

            // Movements under 10 units on both axes are ignored.
            if (Math.Abs(point.X - _startPoint.X) < 10d && Math.Abs(point.Y - _startPoint.Y) < 10d)
            {
                return;
            }

            ListBox listBox = MImageWaterfallView.Tools.MImageHelper.GetVisualParent<ListBox>((ListBoxItem)sender);
            HomeMenuInfo dataContext = e.Data.GetData(typeof(HomeMenuInfo)) as HomeMenuInfo;
            HomeMenuInfo targetInfo = ((ListBoxItem)sender).DataContext as HomeMenuInfo;
            if (_sourceListBox.Name == listBox.Name)
            {
                ObservableCollection<HomeMenuInfo> menuInfos = _sourceListBox.ItemsSource as
                    ObservableCollection<HomeMenuInfo>;
                int indexA = menuInfos.IndexOf(dataContext);
                int indexB = menuInfos.IndexOf(targetInfo);
                // Swaps the two items in place. For example, in [a,b,c], dragging a over c gives
                // indexA=0 and indexB=2. The steps then give [b,c], [c,b,c], [c,b] and finally
                // [c,b,a].
                menuInfos.RemoveAt(indexA);
                menuInfos.Insert(indexA, targetInfo);
                menuInfos.RemoveAt(indexB);
                menuInfos.Insert(indexB, dataContext);
            }
            else
            {
                ObservableCollection<HomeMenuInfo> menuInfos = _sourceListBox.ItemsSource as
                    ObservableCollection<HomeMenuInfo>;
                int indexA = menuInfos.IndexOf(dataContext);
                // Moving between lists removes the item from the source list and inserts it just
                // before the hovered item in the target list.
                menuInfos.RemoveAt(indexA);
                ObservableCollection<HomeMenuInfo> menuBarInfos = listBox.ItemsSource as
                    ObservableCollection<HomeMenuInfo>;
                int indexB = menuBarInfos.IndexOf(targetInfo);
                menuBarInfos.Insert(indexB, dataContext);
            }

            e.Handled = true;
        }

        private async void OnlineListBox_OnSelectionChanged(object sender, MouseButtonEventArgs e)
        {
            bool? fastTask = rad2.IsChecked;

            // When rad2 is checked, the popup is not opened.
            if (fastTask == true)
            {
                return;
            }

            await Task.Delay(50);
            popup.StaysOpen = false;
            popup.IsOpen = true;
            onlineSearch.Focus();
        }

        private async void OnlineSearch_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void OnlineSearch_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Keeps the popup open while the search box is clicked.
            popup.StaysOpen = true;
            popup.IsOpen = true;
            onlineSearch.SelectAll();
        }

        private void popup_MouseEnter(object sender, MouseEventArgs e)
        {
            if (popup.IsOpen)
            {
                // Once the pointer is over the open popup, StaysOpen is turned off again, so a
                // later click outside it closes it.
                popup.StaysOpen = false;
            }
        }

        private void LocalListbox_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Marks the scroll event handled so it stops bubbling to ancestor elements.
            e.Handled = true;
        }
    }
}
