/*
 * Code-behind for a list of ThingInfo items that forwards most user actions to the
 * MyAddListViewModel found in DataContext, so every handler becomes a no-op when that context is
 * absent or of another type. After loading it attaches a right-click menu view bound to the view
 * model's RightMenuViewModel. Selection changes copy into each item's IsSelected flag, and
 * scrolling near the bottom asks the view model for the next page, throttled by the _lastTime
 * timestamp and run through the shared TaskQueueUtil instance.
 */
using PelneZa;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement.Views.MyAdd
{
    public partial class MyAddListView
    {
        /// <summary>
        ///     记录列表控件上的滚动条
        /// </summary>
        private ScrollViewer _scrollViewer;

        /// <summary>
        ///     记录最后加载数据时间
        /// </summary>
        private DateTime _lastTime = DateTime.Now;


        /// <summary>
        ///     列表加载控制队列
        /// </summary>
        private readonly TaskQueueUtil TaskQueueUtil = new TaskQueueUtil();

        public MyAddListView()
        {
            InitializeComponent();

            //监听加载事件
            Loaded += OnLoaded;

            //监听列表选择框事件
            this.Items.SelectionChanged += OnItemsOnSelectionChanged;
        }

        /// <summary>
        ///     列表的滚动条属性
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get => _scrollViewer;
            set => _scrollViewer = value;
        }

        /// <summary>
        ///     加载完成后初始化右键菜单
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The first attempt only happens two seconds after Loaded fires, so the right-click
            // menu is missing for at least that long.
            await Task.Delay(2000);
            // Retries every 50 ms while DataContext is null; if DataContext is set but is not a
            // MyAddListViewModel, the loop condition fails and the method ends without creating a
            // menu.
            do
            {
                //初始化右键菜单
                var info = DataContext as MyAddListViewModel;
                if (info != null)
                {
                    var rightMenuView = new RightMenuView
                    {
                        DataContext = info.RightMenuViewModel
                    };
                    RightMenuView.Content = rightMenuView;
                    // Caliburn.Micro binding connects the new view's named elements and actions to
                    // RightMenuViewModel, beyond the plain DataContext assignment above.
                    Caliburn.Micro.ViewModelBinder.Bind(info.RightMenuViewModel, rightMenuView);
                    return;
                }

                await Task.Delay(50); //等待数据上下文
            } while (DataContext == null);
        }

        /// <summary>
        ///     点击列表项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemsOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs on a thread-pool task, so the flags are set after the handler returns; added
            // items get IsSelected true, removed items false, and non-ThingInfo entries are
            // skipped by OfType.
            Task.Run(() =>
            {
                //显示图标
                foreach (var thingInfo in e.AddedItems.OfType<ThingInfo>()) 
                    thingInfo.IsSelected = true;

                //影藏图标
                foreach (var thingInfo in e.RemovedItems.OfType<ThingInfo>()) 
                    thingInfo.IsSelected = false;
            });
        }

        /// <summary>
        ///     右键列表：打开右键菜单
        /// </summary>
        private void Items_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MyAddListViewModel)?.OpenRightMenu();
        }

        /// <summary>
        ///     双击列表项：打开详情
        /// </summary>
        private void Items_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a selected ThingInfo opens details; a double-click with no selection does
            // nothing.
            if (Items.SelectedItem is ThingInfo thingInfo)
                (DataContext as MyAddListViewModel)?.OpenDetail(thingInfo);
        }

        /// <summary>
        ///     拖入文件：打开添加窗口
        /// </summary>
        private void Items_OnDrop(object sender, DragEventArgs e)
        {
            (DataContext as MyAddListViewModel)?.Drop(sender, e);
        }

        /// <summary>
        /// Null when DataContext is not a MyAddListViewModel, which the handlers below absorb with
        /// the null-conditional call.
        /// </summary>
        private MyAddListViewModel Model => DataContext as MyAddListViewModel;

        /// <summary>
        ///     所点按钮所在的列表项
        /// </summary>
        private static ThingInfo ItemOf(object sender) => (sender as FrameworkElement)?.DataContext as ThingInfo;

        /// <summary>
        /// ItemOf returns null when the clicked element's DataContext is not a ThingInfo, and that
        /// null is passed on to the view model unchanged.
        /// </summary>
        private void DownloadRes_Click(object sender, RoutedEventArgs e) => Model?.DownloadRes(ItemOf(sender));

        private void LikeRes_Click(object sender, RoutedEventArgs e) => Model?.LikeRes(ItemOf(sender));

        private void CompareRes_Click(object sender, RoutedEventArgs e) => Model?.CompareRes(ItemOf(sender));

        private void CollectRes_Click(object sender, RoutedEventArgs e) => Model?.CollectRes(ItemOf(sender));

        private void DownloadAgain_Click(object sender, RoutedEventArgs e) => Model?.DownloadAgain(ItemOf(sender));

        private void ToWebsiteDownload_Click(object sender, RoutedEventArgs e) => Model?.ToWebsiteDownload(ItemOf(sender));

        private void LaterProcess_Click(object sender, RoutedEventArgs e) => Model?.LaterProcess(ItemOf(sender));

        /// <summary>
        ///     置顶/取消置顶
        /// </summary>
        private void SetTop_Click(object sender, RoutedEventArgs e)
        {
            var thingInfo = ItemOf(sender);
            // Toggles according to the item's current state: a top-pinned item is unpinned,
            // otherwise it is pinned.
            if (thingInfo.IsSetTop)
                Model?.CancelSetTopRes(thingInfo);
            else
                Model?.SetTopRes(thingInfo);
        }

        /// <summary>
        ///     按下封面：记下拖出的起点
        /// </summary>
        private void Cover_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the drag starting point for the pressed element and its item, which the move
            // handler below relies on.
            ResDragDropUtil.OnMouseDownImage(sender, ItemOf(sender));
        }

        /// <summary>
        ///     按住拖动封面：拖出到 3ds Max（本地资源带其文件，在线资源带其资源信息）
        /// </summary>
        private void Cover_OnMouseMove(object sender, MouseEventArgs e)
        {
            var thingInfo = ItemOf(sender);
            // Starts a drag only while the left button is held over an item; online items hand
            // over the result of GetCommonResInfo, local items hand over the ThingInfo itself.
            if (e.LeftButton == MouseButtonState.Pressed && thingInfo != null)
                ResDragDropUtil.QueryContinueDrag(thingInfo.IsOnline ? thingInfo.GetCommonResInfo() : thingInfo);
        }

        /// <summary>
        ///     列表滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ListViewScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The method is async void, so any exception is logged and swallowed here rather than
            // reaching the caller.
            try
            {
                var model = DataContext as MyAddListViewModel;
                if (model == null) return;
                var scrollViewer = e.OriginalSource as ScrollViewer;
                //翻到最底部时继续加载数据
                if (!IsVerticalScrollBarAtBottom(scrollViewer)) return;
                // Throttle: with events at 0 ms, 300 ms and 600 ms, the second returns early and
                // the third loads. Because _lastTime starts at construction time, the first 500 ms
                // after creation never load.
                if ((DateTime.Now - _lastTime).TotalMilliseconds < 500) return;
                _lastTime = DateTime.Now;
                // Awaits the next-page load through the single TaskQueueUtil instance shared by
                // all scroll events of this view.
                await TaskQueueUtil.Do(() => model.GotoResListNextPage());
            }
            catch (Exception exception)
            {
                GlobalInfo.Log.Error("ListViewScrollChanged 列表滚动事件 任务异常", exception);
                //nothing to do
            }
        }

        /// <summary>
        ///     判断滚动条是否翻到底部
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsVerticalScrollBarAtBottom(ScrollViewer s)
        {
            // Besides the check, the method stores the given viewer in the ScrollViewer property
            // as a side effect.
            if (s == null) return false;
            ScrollViewer = s;
            var reachedBottom = false;

            var verticalOffset = s.VerticalOffset;
            var actualHeight = s.ActualHeight;
            var scrollableHeight = s.ScrollableHeight;

            // A zero offset never counts as the bottom, even when all content fits. With an offset
            // of 500, a height of 300 and a scrollable height of 900, 800 >= 800 gives true; an
            // offset of 450 gives 750 and returns false.
            if (verticalOffset != 0d)
                if (verticalOffset + actualHeight >= scrollableHeight - 100)
                    reachedBottom = true;

            return reachedBottom;
        }
    }
}
