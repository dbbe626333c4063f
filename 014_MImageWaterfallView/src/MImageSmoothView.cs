/*
 * A virtualizing WPF panel that scrolls itself through IScrollInfo and lays out image items in one
 * of two ways: justified rows of equal height (AutoHeight), or fixed-width columns where each item
 * goes under the shortest column. Each measure pass recomputes a rectangle for every item from its
 * AspectRatio and writes the resulting sizes back onto the IMImage models. It then realizes
 * containers only for an index range around the vertical offset and removes the rest. Arrange
 * places the realized containers at those rectangles in content coordinates. Scrolling stores the
 * offset in point and animates a TranslateTransform to its negative, so the whole panel slides
 * while measure realizes the new range. ItemWidth, ItemHeight and size changes pass through
 * AddBuffer before they reach layout, and ArrangeOverride keeps a remembered item in view across
 * resizes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MImageWaterfallView.Models;
using MImageWaterfallView.Tools;

namespace MImageWaterfallView
{
    public partial class MImageSmoothView : VirtualizingPanel, IScrollInfo
    {
        #region Field
        /// <summary>
        /// Installed as the panel's RenderTransform. Children are arranged at their content
        /// coordinates, and scrolling moves all of them at once by animating this transform's Y to
        /// minus the vertical offset.
        /// </summary>
        TranslateTransform translateTransform = new TranslateTransform();

        /// <summary>
        /// Written by CalculateLayout. In AutoHeight the plain pair holds the first item at or
        /// below the viewport top and the last item of the first row below the viewport. The _real
        /// pair holds the indices reached after adding the extra rows above and below. In the
        /// column layout all four hold the same realized range.
        /// </summary>
        int _firstItemIndex = 0;
        int _lastItemIndex;
        int _firstItemIndex_real = 0;
        int _lastItemIndex_real;

        /// <summary>
        /// 翻页的行数
        /// </summary>
        int pageScrollCount;

        /// <summary>
        /// 绕过标记
        /// </summary>
        bool canScroll;
        bool canScrollCache = false;

        /// <summary>
        /// 内容区域宽高（不是显示区域，意味着它不止有这么大）
        /// </summary>
        Size extensionSize;

        /// <summary>
        /// 滚动偏移
        /// </summary>
        Point point;

        /// <summary>
        /// 作用域
        /// </summary>
        ScrollViewer scrollOwner;

        /// <summary>
        /// 当前显示区域宽高（ScrollViewer）
        /// </summary>
        Size viewportSize;

        /// <summary>
        /// 是否进行了改变Size了
        /// </summary>
        bool viewportSizeChanged = false;

        /// <summary>
        /// 测量得到的渲染区域
        /// </summary>
        Size RenderSetting_RenderSize;


        /// <summary>
        /// Maps each container realized in the current measure pass to its layout entry. The map is
        /// cleared and refilled on every measure, and ArrangeOverride reads it to place children.
        /// </summary>
        protected Dictionary<UIElement, WarpItem> UIWarpItems = new Dictionary<UIElement, WarpItem>();

        /// <summary>
        /// Layout entries for every item. Both layout branches add entries in item order, so list
        /// position equals item index, and MeasureOverride and CleanUpItems rely on that when they
        /// index it directly.
        /// </summary>
        List<WarpItem> viewWarpItems = new List<WarpItem>();



        /// <summary>
        /// The ItemsControl that hosts this panel, linked by the IsWheelEnable callback. While it
        /// is set, the wheel methods consult it, and SetVerticalOffset turns its IsWheelEnable off
        /// at offset 0.
        /// </summary>
        UIElement toBorderElement = null;
        /// <summary>
        /// Target column width for the column layout. It starts at the ItemWidth default and is
        /// later updated only through the buffered ItemWidth callback.
        /// </summary>
        int realizeWidth = 200;
        /// <summary>
        /// Target row height for AutoHeight. It also feeds the size key in ArrangeOverride, so
        /// changing it counts as a resize there.
        /// </summary>
        int realizeHeight = 200;
        /// <summary>
        /// Queues for AddBuffer: new ItemWidth values, new ItemHeight values (the second list,
        /// despite its name), and new panel sizes. Each value is paired with the offset current
        /// when it was queued.
        /// </summary>
        MBufferList<(int width, double horizontalOffset)> mHorizontalOffsetBufferList = new MBufferList<(int width, double horizontalOffset)>();
        MBufferList<(int height, double horizontalOffset)> mHorizontalOffsetBufferList2 = new MBufferList<(int height, double horizontalOffset)>();
        MBufferList<Size> mSizeBufferList = new MBufferList<Size>();


        /// <summary>
        /// Last arranged size key, computed as realizeHeight × width × height. Zero means no
        /// arrange has run yet, and the first arrange only records the key.
        /// </summary>
        decimal equalToleranceValue;
        /// <summary>
        /// Index of the item to bring back into view when the size key changes. A value of 0 means
        /// no restore, and ScrollToHome resets it to 0.
        /// </summary>
        int command;
        ScrollViewerAnimator scrollViewerAnimator = new ScrollViewerAnimator();
        /// <summary>
        /// 加载完成一秒后的标记
        /// </summary>
        bool loadCompleted = false;
        bool isViewportScrollChanged = false;
        /// <summary>
        /// The item the viewport is anchored on after the last layout, with OffDiff holding its
        /// distance to the viewport top. While it is null, ItemHeight changes apply immediately
        /// without buffering.
        /// </summary>
        WarpItem focusOnItem;
        /// <summary>
        /// Column layout only. Holds the indices of the column head items (0 to columns−1), kept
        /// sorted by column bottom from shortest to tallest, so First() is where the next item goes
        /// and Last() is the tallest column.
        /// </summary>
        List<int> focusOnIndexs = new List<int>();
        #endregion

        /// <summary>
        /// Turns on pixel-unit virtualization and hooks size and load events. Scrolling itself
        /// never changes child positions; it goes through the transform set here.
        /// </summary>
        public MImageSmoothView()
        {
            RenderTransform = translateTransform;
            SetIsVirtualizing(this, true);
            SetScrollUnit(this, ScrollUnit.Pixel);

            SizeChanged += ViewportSize_SizeChanged;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // After one second, doit sets loadCompleted. Until then, ArrangeOverride keeps
            // arranging even while a buffered size change is pending.
            Task.Run(new Func<Task>(doit));
            ClipToBounds = false;
        }

        #region DependencyProp
        #region LayoutMode
        /// <summary>
        /// Chooses between justified rows (AutoHeight, the default) and the column layout. It is
        /// registered with no callback or layout flags, so a new value is picked up at the next
        /// measure pass.
        /// </summary>
        public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.Register("LayoutMode", typeof(LayoutType), typeof(MImageSmoothView), new PropertyMetadata(LayoutType.AutoHeight));

        public int FirstItemIndex
        {
            get => _firstItemIndex;
            set => _firstItemIndex = value;
        }

        public int LastItemIndex
        {
            get => _lastItemIndex;
            set => _lastItemIndex = value;
        }

        public int FirstItemIndex_real
        {
            get => _firstItemIndex_real;
            set => _firstItemIndex_real = value;
        }

        public int LastItemIndex_real
        {
            get => _lastItemIndex_real;
            set => _lastItemIndex_real = value;
        }

        public LayoutType LayoutMode
        {
            get => (LayoutType)GetValue(LayoutModeProperty);
            set => SetValue(LayoutModeProperty, value);
        }
        #endregion

        #region IsWheelEnable
        /// <summary>
        /// Attached to the ItemsControl that hosts this panel. Its callback runs only when the
        /// effective value changes, so the default true alone never links the control; a change
        /// such as setting it to false does.
        /// </summary>
        public static readonly DependencyProperty IsWheelEnableProperty = DependencyProperty.RegisterAttached("IsWheelEnable", typeof(bool), typeof(MImageSmoothView), new PropertyMetadata(true, OnIsWheelEnablePropertyChanged));

        public static bool GetIsWheelEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsWheelEnableProperty);
        }

        public static void SetIsWheelEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsWheelEnableProperty, value);
        }

        private static void OnIsWheelEnablePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only ItemsControls are handled. For any other element the property is stored but has
            // no effect on a panel.
            var uiele = sender as ItemsControl;
            if (uiele == null)
                return;

            // The link is made on Loaded because the ItemsPresenter and the panel inside it exist
            // only after the template is applied. A handler is added on every value change.
            uiele.Loaded += (uielement, routedEventArgs) =>
            {
                // Finds the first ItemsPresenter depth-first, then treats its first visual child
                // as the panel.
                var itemsPresenter =
                    MImageHelper.GetVisualChild<ItemsPresenter>(uiele);

                var ele =
                    VisualTreeHelper.GetChild(itemsPresenter, 0) as MImageSmoothView;

                if (ele == null)
                    return;

                ele.toBorderElement = uiele;
            };
        }
        #endregion

        #region ItemHeight
        /// <summary>
        /// 指定每个item的高度
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(200, (e, m) =>
        {
            var view = e as MImageSmoothView;

            if (view == null)
                return;

            // Before any layout has produced a focused item, the new height is taken at once; no
            // re-measure is requested, since the first measure will read it anyway.
            if (view.focusOnItem == null)
            {
                view.realizeHeight = view.ItemHeight;
                return;
            }

            // Later changes are queued with the current offset. After 250 ms the callback sets
            // realizeHeight and re-measures with the render size plus 0.1 on each side.
            view.AddBuffer(view.mHorizontalOffsetBufferList2,
               new ValueTuple<int, double>((int)m.NewValue, view.point.Y),
               once =>
               {
                   view.realizeHeight = once.Item1;

                   view.Measure(new Size(view.RenderSize.Width + 0.1, view.RenderSize.Height + 0.1));
               },
               250);
        }));

        public int ItemHeight
        {
            get => (int)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        #endregion

        #region ItemWidth
        /// <summary>
        /// watrefall模式每个列表元素的宽度
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(200, (e, m) =>
        {
            var view = e as MImageSmoothView;
            if (view == null)
                return;

            // Unlike ItemHeight, every change is buffered, even before the first layout. The
            // callback updates realizeWidth and re-measures the same way, which changes the column
            // count the next time the column layout runs.
            view.AddBuffer(view.mHorizontalOffsetBufferList,
                new ValueTuple<int, double>((int)m.NewValue, view.point.Y),
                once =>
                {
                    view.realizeWidth = once.Item1;

                    view.Measure(new Size(view.RenderSize.Width + 0.1, view.RenderSize.Height + 0.1));
                },
                250);
        }));
        public int ItemWidth
        {
            get => (int)GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }
        #endregion

        #region ScrollHeight
        /// <summary>
        /// 垂直滚动高度
        /// </summary>
        public static readonly DependencyProperty ScrollHeightProperty = DependencyProperty.Register("ScrollHeight", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(60));
        /// <summary>
        /// Pixels per scroll step. LineUp/LineDown move one step, the wheel moves WheelScrollLines
        /// steps, and paging moves pageScrollCount steps.
        /// </summary>
        public int ScrollHeight
        {
            get => (int)GetValue(ScrollHeightProperty);
            set => SetValue(ScrollHeightProperty, value);
        }
        #endregion

        #region MaxItemHeight
        /// <summary>
        /// watrefall模式每个列表元素的最大高度
        /// </summary>
        public static readonly DependencyProperty MaxItemHeightProperty = DependencyProperty.Register("MaxItemHeight", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(325));
        /// <summary>
        /// Upper bound on an AutoHeight row height. It also stops a row from dropping its last item
        /// when the shorter row would be taller than this.
        /// </summary>
        public int MaxItemHeight
        {
            get => (int)GetValue(MaxItemHeightProperty);
            set => SetValue(MaxItemHeightProperty, value);
        }
        #endregion

        #region MinItemWidth
        /// <summary>
        /// Waterfall模式下指定每个列表元素的最小宽度
        /// </summary>
        public static readonly DependencyProperty MinItemWidthProperty = DependencyProperty.Register("MinItemWidth", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(100));
        /// <summary>
        /// Lower bound on column width. If an even split would go below it, columns are set to this
        /// width and their count is recomputed, so they can extend past the panel width.
        /// </summary>
        public int MinItemWidth
        {
            get => (int)GetValue(MinItemWidthProperty);
            set => SetValue(MinItemWidthProperty, value);
        }
        #endregion

        #region VerticalMargin
        /// <summary>
        /// watrefall模式每个列表元素的垂直边距
        /// </summary>
        public static readonly DependencyProperty VerticalMarginProperty = DependencyProperty.Register("VerticalMargin", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(15));
        public int VerticalMargin
        {
            get => (int)GetValue(VerticalMarginProperty);
            set => SetValue(VerticalMarginProperty, value);
        }
        #endregion

        #region HorizontalMargin
        /// <summary>
        /// waterfall模式每个列表元素的水平边距
        /// </summary>
        public static readonly DependencyProperty HorizontalMarginProperty = DependencyProperty.Register("HorizontalMargin", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(15));
        public int HorizontalMargin
        {
            get => (int)GetValue(HorizontalMarginProperty);
            set => SetValue(HorizontalMarginProperty, value);
        }
        #endregion

        #region HorizontalMarginRight
        /// <summary>
        /// waterfall模式每个列表元素的水平边距
        /// </summary>
        public static readonly DependencyProperty HorizontalMarginRightProperty = DependencyProperty.Register("HorizontalMarginRight", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(0));
        /// <summary>
        /// Space kept free on the right in AutoHeight; it is subtracted from the constraint width
        /// before rows are fitted.
        /// </summary>
        public int HorizontalMarginRight
        {
            get => (int)GetValue(HorizontalMarginRightProperty);
            set => SetValue(HorizontalMarginRightProperty, value);
        }
        #endregion

        #region VerticalPading
        /// <summary>
        /// waterfall模式每个列表元素的垂直内边距
        /// </summary>
        public static readonly DependencyProperty VerticalPadingProperty = DependencyProperty.Register("VerticalPading", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(0));
        public int VerticalPading
        {
            get => (int)GetValue(VerticalPadingProperty);
            set => SetValue(VerticalPadingProperty, value);
        }
        #endregion

        #region HorizontalPading
        /// <summary>
        /// waterfall模式每个列表元素的水平内边距
        /// </summary>
        public static readonly DependencyProperty HorizontalPadingProperty = DependencyProperty.Register("HorizontalPading", typeof(int), typeof(MImageSmoothView), new PropertyMetadata(0));
        public int HorizontalPading
        {
            get => (int)GetValue(HorizontalPadingProperty);
            set => SetValue(HorizontalPadingProperty, value);
        }
        #endregion
        #endregion

        #region method
        private void ViewportSize_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Marks a size change as pending and queues the new size. After 200 ms the flag is
            // cleared and RenderSize is set 0.1 larger than the new size. While the flag is set
            // and loading has finished, ArrangeOverride returns at once.
            viewportSizeChanged = true;

            AddBuffer(mSizeBufferList,
                e.NewSize,
                once =>
                {
                    viewportSizeChanged = false;

                    //Actualty-Clip的Rect区域始终比当前区域稍大一点点：0.1
                    RenderSize = new Size(once.Width + 0.1, once.Height + 0.1);
                },
                200);
        }

        /// <summary>
        /// Left empty, so the panel draws nothing of its own, including the Background brush a
        /// Panel would normally render.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
        }

        /// <summary>
        /// Runs on the thread pool from OnLoaded and only flips loadCompleted after one second.
        /// </summary>
        private async Task doit()
        {
            await Task.Delay(1000);

            loadCompleted = true;
        }

        /// <summary>
        /// Creates a new BufferedAction for every call, wiring it to the given list, delay, this
        /// panel and callback. It appends the value to the list, then calls Start on the thread
        /// pool so the caller is not blocked.
        /// </summary>
        private void AddBuffer<T>(MBufferList<T> mBufferList, T value, Action<T> action, int time = 250)
        {
            var bufferedAction = new BufferedAction<T>();
            bufferedAction.mBufferList = mBufferList;
            bufferedAction.time = time;
            bufferedAction.owner = this;
            bufferedAction.action = action;

            bufferedAction.mBufferList.AddBuffer(value);

            Task.Run(() => bufferedAction.Start());
        }

        /// <summary>
        /// Animates the given dependency property of this panel to the target value over timespan
        /// milliseconds, and calls equalHandle once the animation completes.
        /// </summary>
        private void AddHorizontalOffsetAnimationItem(double horizontalOffset, DependencyProperty dependencyPropertya, double timespan, Action equalHandle)
        {
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.To = horizontalOffset;
            doubleAnimation.Duration = TimeSpan.FromMilliseconds(timespan);

            doubleAnimation.Completed += (s, e) =>
            {
                equalHandle?.Invoke();
            };

            this.BeginAnimation(dependencyPropertya, doubleAnimation);
        }

        #endregion

        #region View
        /// <summary>
        /// Returns the total item count of the owning ItemsControl, not a per-row figure.
        /// </summary>
        int GetItemsPerLine()
        {
            return (ItemsControl.GetItemsOwner(this)).Items.Count;
        }

        /// <summary>
        /// 更新内容区域与显示区域
        /// </summary>
        /// <param name="size"></param>
        private void toBorder(Size size)
        {
            // Refreshes the scroll extent from the current layout, and the viewport from the given
            // size. Each is pushed to the ScrollViewer only when it changed. The extent is checked
            // before the early return, so it is updated even when the viewport size is the same.
            var desiredSize = GetVirtualizingItemDesiredSize();

            if (extensionSize != desiredSize)
            {
                extensionSize = desiredSize;

                if (scrollOwner != null)
                    scrollOwner.InvalidateScrollInfo();
            }

            // Example: a 600 px viewport with ScrollHeight 60 gives pageScrollCount 10. A 30 px
            // viewport gives 0, which Math.Max raises to 1, so paging always moves.
            if (viewportSize == size)
                return;

            viewportSize = size;
            // One page is as many scroll steps as fit in the viewport.
            pageScrollCount = Math.Max(1, (int)(size.Height / ScrollHeight));

            if (scrollOwner != null)
                scrollOwner.InvalidateScrollInfo();
        }

        /// <summary>
        /// 移除不在可视范围内的子项
        /// </summary>
        private void CleanUpItems(int firstIndex, int lastIndex)
        {
            if (LayoutMode == LayoutType.AutoHeight)
            {
                // Walks realized children from last to first so that removing one does not shift
                // the positions still to be visited. A GeneratorPosition with offset 0 names the
                // i-th realized container.
                for (int i = InternalChildren.Count - 1; i >= 0; i--)
                {
                    var childPos = new GeneratorPosition(i, 0);
                    var itemIndex = ItemContainerGenerator.IndexFromGeneratorPosition(childPos);

                    if (itemIndex >= firstIndex && itemIndex <= lastIndex)
                        continue;

                    ItemContainerGenerator.Remove(childPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
            else
            {
                for (int i = InternalChildren.Count - 1; i >= 0; i--)
                {
                    var childPos = new GeneratorPosition(i, 0);
                    var itemIndex = ItemContainerGenerator.IndexFromGeneratorPosition(childPos);

                    // Column layout keeps a child only if this pass marked its entry InView. The
                    // realized index range can include items from other columns that lie outside
                    // the widened band, and those are removed here.
                    if (viewWarpItems[itemIndex].InView)
                        continue;

                    ItemContainerGenerator.Remove(childPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Builds fresh layout entries for all items and reports the index range to realize through
        /// the out parameters. It also updates focusOnItem and the four index properties, and
        /// writes ImageWidth/ImageHeight onto every IMImage. With no items, it returns an empty
        /// list and the range 0 to −1.
        /// </summary>
        private List<WarpItem> CalculateLayout(Size constraint, out int firstItemIndex, out int lastItemIndex)
        {
            var itemCollection = ItemsControl.GetItemsOwner(this).Items;
            var itemCount = itemCollection.Count;

            var viewportWidth = constraint.Width;

            var layoutItems = new List<WarpItem>();

            double width = 0;
            double headOffDiff = 0;

            //可视区域的上下边界
            var viewportTop = point.Y;
            var viewportBottom = viewportTop + constraint.Height;

            double height = 0;
            IList<WarpItem> beforeRow = null;

            // Each item's slot adds margin plus padding on the right and bottom. ItemRect then
            // subtracts only the margin, so the rectangle includes the padding but not the gap.
            var horizontalMarginWaterfall = this.HorizontalMargin + this.HorizontalPading;
            var verticalMarginWaterfall = this.VerticalMargin + this.VerticalPading;

            // Defaults describe an empty range (0 to −1). They stay that way when there is nothing
            // to show, and the realize loop in MeasureOverride then runs zero times.
            firstItemIndex = 0;
            lastItemIndex = -1;

            this.FirstItemIndex = 0;
            this.FirstItemIndex_real = 0;

            this.LastItemIndex = -1;
            this.LastItemIndex_real = -1;

            if (LayoutMode == LayoutType.AutoHeight)
            {
                //右边剩余空间为该值
                viewportWidth = viewportWidth - HorizontalMarginRight;

                int i = 0;
                // Builds one row per outer pass. Items are added to the row until their widths at
                // realizeHeight would overflow the width, and then the row height is solved so the
                // row fills the width exactly.
                while (i < itemCount)
                {
                    /*
                     * 图片的显示区域不会超过规定的高度
                     */
                    var add = 0.0;
                    var end = itemCount - 1;
                    var delta = 0.0;
                    var TotalMargin = 0;

                    // Row height solves width − gaps = height × ΣAspectRatio, because each item is
                    // AspectRatio × height wide. The gaps are one slot margin per item minus the
                    // trailing HorizontalMargin.
                    for (int j = i; j < itemCount; j++)
                    {
                        var model = itemCollection[j] as IMImage;
                        // AspectRatio is used as width/height here: this is the item's width if it
                        // were shown at the target height.
                        var preview = model.AspectRatio * realizeHeight;//至少保持该高度

                        add += preview + horizontalMarginWaterfall;

                        TotalMargin += horizontalMarginWaterfall;

                        delta += model.AspectRatio;

                        //计算刚好合适的垂直值
                        height = (viewportWidth - (TotalMargin - HorizontalMargin)) / delta;

                        // Worked case: width 1000, slot margin 15, target 200, aspect ratios 1.5,
                        // 1.5, 1.5, 1.0. The fourth item overflows (1145 ≥ 1000), giving height
                        // 955/5.5 ≈ 173.6 with it and 970/4.5 ≈ 215.6 without it. 215.6 is closer
                        // to 200 and under 325, so the row ends at the third item.
                        if ((add - HorizontalMargin) >= viewportWidth)
                        {
                            //不包含当前元素时的行高
                            var withoutLast = (viewportWidth - (TotalMargin - HorizontalMargin - horizontalMarginWaterfall)) / (delta - model.AspectRatio);

                            // A row drops its last item only when the resulting taller row is
                            // nearer the target and still under MaxItemHeight; otherwise the
                            // overflowing item stays and the row shrinks to fit.
                            if (Math.Abs(withoutLast - realizeHeight) < Math.Abs(height - realizeHeight) && withoutLast < MaxItemHeight)
                            {
                                end = j - 1;
                                height = withoutLast;
                                break;
                            }

                            //让元素直接填补横向空白
                            end = j;
                            break;
                        }
                    }

                    // The row ending at the last item is never taller than realizeHeight, so a
                    // short final row keeps the target height instead of stretching across the
                    // width. Any row is then capped at MaxItemHeight, and a capped row no longer
                    // fills the width.
                    height = (end + 1 == itemCount && height > realizeHeight) ? realizeHeight : height;
                    height = height > MaxItemHeight ? MaxItemHeight : height;

                    var levelItem = new List<WarpItem>();

                    for (; i <= end; i++)
                    {
                        //当前子项的数据模型
                        var model = itemCollection[i] as IMImage;

                        var item = new WarpItem();
                        item.Index = i;
                        item.BeforeRow = beforeRow;
                        item.LocalRow = levelItem;
                        item.MImage = model;
                        item.InView = true;

                        //调整图片的宽高
                        item.MImage.ImageWidth = (int)(item.MImage.AspectRatio * height) + horizontalMarginWaterfall;
                        // Sizes are truncated to whole pixels before the slot margins are added,
                        // while headOffDiff advances by the unrounded height.
                        item.MImage.ImageHeight = (int)height + verticalMarginWaterfall;

                        // Rect positions are in content coordinates starting at 0. The
                        // TranslateTransform, not the arrange position, accounts for the scroll
                        // offset.
                        item.ItemRect = new Rect(width, headOffDiff, item.MImage.ImageWidth - HorizontalMargin, item.MImage.ImageHeight - VerticalMargin);

                        //下一个模型item的Margin值
                        width += item.MImage.ImageWidth;

                        levelItem.Add(item);
                    }


                    // Trims the trailing gap from the last item of the row after its rectangle was
                    // built. This changes only the stored ImageWidth, which is later summed for
                    // the extent width.
                    if (levelItem.Count > 0)
                        levelItem.Last().MImage.ImageWidth -= HorizontalMargin;

                    // The next row starts below this one by its height plus vertical slot margin;
                    // width resets for the row's left edge.
                    headOffDiff += height + verticalMarginWaterfall;
                    width = 0;
                    beforeRow = levelItem;

                    //添加最终数据源                               
                    layoutItems.AddRange(levelItem);
                }


                //计算可视区域的首尾元素
                var firstItemWarpItem_TopLine = layoutItems.FirstOrDefault(w => w.ItemRect.Top >= viewportBottom);
                // Items in a row share one top, so this is the first item of the first row that
                // starts at or below the viewport top. The companion search finds the first row
                // starting at or below the viewport bottom, falling back to the last item.
                focusOnItem = layoutItems.FirstOrDefault(w => w.ItemRect.Top >= viewportTop);

                // When no row starts below the viewport (scrolled to the end), the last item
                // stands in as the bottom edge.
                if (firstItemWarpItem_TopLine == null && layoutItems.Count > 0)
                    firstItemWarpItem_TopLine = layoutItems.Last();

                // When no row starts below the viewport top, the anchor becomes the first row
                // within one viewport height above the bottom edge.
                if (focusOnItem == null && firstItemWarpItem_TopLine != null)
                    focusOnItem = layoutItems.FirstOrDefault(w => w.ItemRect.Top >= firstItemWarpItem_TopLine.ItemRect.Top - constraint.Height);


                if (focusOnItem != null)
                {
                    //index
                    var firstBottom = focusOnItem.Index;

                    FirstItemIndex = firstBottom;

                    //向上多实例化几行
                    for (int k = 0; k < 3; k++)
                    {
                        //上一行
                        var firstIndex = Math.Max(firstBottom - 1, 0);

                        // Example with rows 0–2, 3–5, 6–8, 9–11 and the anchor at 9: the three
                        // steps go 8→row start 6, 5→3, 2→0, so realization starts at 0. Reaching
                        // index 0 ends the loop early.
                        if (firstIndex == 0)
                        {
                            firstItemIndex = 0;
                            break;
                        }

                        // LocalRow is the entry's row list, so First() is the row's first index
                        // and each step moves up a whole row.
                        firstBottom = layoutItems[firstIndex].LocalRow.First().Index;

                        firstItemIndex = firstBottom;
                    }

                    // Distance from the anchor's top to the viewport top, usually zero or negative
                    // here. ArrangeOverride scrolls to the item's new top plus this value to keep
                    // the same gap after a resize.
                    focusOnItem.OffDiff = viewportTop - focusOnItem.ItemRect.Top;


                    FirstItemIndex_real = firstBottom;
                }

                if (firstItemWarpItem_TopLine != null && firstItemWarpItem_TopLine.LocalRow != null)
                {
                    // The last index of the first row below the viewport, extended two rows down.
                    // The loop stops early at the final item so the range never passes itemCount −
                    // 1.
                    var firstTop = firstItemWarpItem_TopLine.LocalRow.Last().Index;

                    LastItemIndex = firstTop;


                    //向下多实例化几行
                    for (int k = 0; k < 2; k++)
                    {
                        //下一行
                        var lastIndex = Math.Min(firstTop + 1, itemCount - 1);

                        // When the next index is the final item, the range ends there whether or
                        // not the rows in between were reached.
                        if (lastIndex == itemCount - 1)
                        {
                            lastItemIndex = itemCount - 1;
                            break;
                        }

                        firstTop = layoutItems[lastIndex].LocalRow.Last().Index;

                        lastItemIndex = firstTop;
                    }

                    // If the loop broke at once, this still holds the row end found before the
                    // loop, while lastItemIndex already holds the final index.
                    LastItemIndex_real = firstTop;
                }
            }
            else
            {

                // Column layout: the number of columns is how many target-width slots fit.
                // Example: width 1000, ItemWidth 200, slot margin 15 gives floor(1000/215) = 4
                // columns of 250 px each.
                focusOnIndexs.Clear();

                //每行可以放置多少个img
                int process = Math.Max(1, (int)Math.Floor((constraint.Width + this.HorizontalPading) / (realizeWidth + horizontalMarginWaterfall)));

                //每行精确计算每个img的width
                double localViewportWidth = constraint.Width / process;

                //限制最小宽度
                if (localViewportWidth < this.MinItemWidth)
                {
                    // Example: ItemWidth 50 on a 1000 px panel gives 15 columns of about 66.7 px,
                    // below the 100 px minimum. Columns become 100 px wide and their count drops
                    // to 10.
                    localViewportWidth = this.MinItemWidth;

                    process = Math.Max(1, (int)(constraint.Width / localViewportWidth));
                }



                int processCount = 0;

                // The first item of each column sits on the top row, and its LocalRow becomes that
                // column's item list.
                for (; processCount < process && processCount < itemCount; processCount++)
                {
                    focusOnIndexs.Add(processCount);

                    //当前子项的数据模型
                    var model = itemCollection[processCount] as IMImage;

                    //每一列的第一个元素
                    var item = new WarpItem();
                    item.Index = processCount;
                    item.LocalRow = new List<WarpItem>();
                    item.MImage = model;

                    //调整图片的宽高
                    item.MImage.ImageWidth = (int)localViewportWidth;
                    // Height keeps the aspect ratio of the inner width. Example: 250 px column,
                    // slot margin 15, ratio 1.5: 235/1.5 ≈ 156.7 → 156, plus 15 gives an
                    // ImageHeight of 171 and a 235×156 rectangle.
                    item.MImage.ImageHeight = (int)((localViewportWidth - horizontalMarginWaterfall) / item.MImage.AspectRatio) + verticalMarginWaterfall;

                    item.ItemRect = new Rect(width, headOffDiff, item.MImage.ImageWidth - HorizontalMargin, item.MImage.ImageHeight - VerticalMargin);

                    item.LocalRow.Add(item);

                    //下一个模型item的Margin值
                    width += localViewportWidth;

                    layoutItems.Add(item);
                }

                //按每一列的底部排序
                focusOnIndexs = focusOnIndexs.OrderBy(v =>
                {
                    var last = layoutItems[v].LocalRow.Last();
                    return last.ItemRect.Top + last.ItemRect.Height;
                }).ToList();


                // Places one item under the currently shortest column, then moves that column back
                // into sorted position in focusOnIndexs.
                Action<WarpItem> action = (item =>
                {
                    //找到最矮的那一列
                    var localIndex = focusOnIndexs.First();
                    var lastOfColumn = layoutItems[localIndex].LocalRow.Last();

                    // The item starts one VerticalMargin below the column's last rectangle. This
                    // matches the gap ImageHeight − VerticalMargin leaves in the first row.
                    item.ItemRect = new Rect(lastOfColumn.ItemRect.X, lastOfColumn.ItemRect.Top + lastOfColumn.ItemRect.Height + VerticalMargin, item.MImage.ImageWidth - HorizontalMargin, item.MImage.ImageHeight - VerticalMargin);

                    //添加到该列
                    layoutItems[localIndex].LocalRow.Add(item);

                    var itemBottom = item.ItemRect.Top + item.ItemRect.Height;

                    layoutItems.Add(item);

                    //将该列重新插入到排序队列
                    var todo = focusOnIndexs.Count - 1;

                    // Scans from the tallest column down for the first one whose bottom is at or
                    // above the new bottom. The used column was at position 0, and it now
                    // satisfies the test itself, so the loop always stops by position 0. Example:
                    // bottoms A 100, B 150, C 200, with A growing to 260, gives the order B, C, A.
                    for (; todo >= 0; todo--)
                    {
                        var focusOn = layoutItems[focusOnIndexs[todo]].LocalRow.Last();

                        if (focusOn.ItemRect.Top + focusOn.ItemRect.Height <= itemBottom)
                        {
                            focusOnIndexs.RemoveAt(0);
                            focusOnIndexs.Insert(todo, localIndex);
                            break;
                        }
                    }
                });



                // Every remaining item is sized like the top row and handed to the placement
                // action in item order, which keeps list position equal to item index.
                for (; processCount < itemCount; processCount++)
                {
                    //当前子项的数据模型
                    var model = itemCollection[processCount] as IMImage;

                    var item = new WarpItem();
                    item.Index = processCount;
                    item.LocalRow = new List<WarpItem>();
                    item.MImage = model;

                    //调整图片的宽高
                    item.MImage.ImageWidth = (int)localViewportWidth;
                    item.MImage.ImageHeight = (int)((localViewportWidth - horizontalMarginWaterfall) / item.MImage.AspectRatio) + verticalMarginWaterfall;

                    action(item);
                }

                // lowest and toppers collect the smallest and largest index seen inside the band.
                // Column indices are not contiguous, so the realized range can include items
                // outside the band.
                var lowest = int.MaxValue;
                var toppers = -1;

                // The band extends 300 px above the offset (not below 0) and 300 px below the
                // viewport, clamped to the tallest column's bottom.
                viewportTop = (viewportTop - 300) < 0 ? 0 : viewportTop - 300;

                if (layoutItems.Count > 0)
                {
                    var bootomModal = layoutItems[focusOnIndexs.Last()].LocalRow.Last();

                    var realBottom = bootomModal.ItemRect.Top + bootomModal.ItemRect.Height;

                    viewportBottom = (viewportBottom + 300) >= realBottom ? realBottom : (viewportBottom + 300);
                }



                foreach (var topIndex in focusOnIndexs)
                {
                    foreach (var item in layoutItems[topIndex].LocalRow)
                    {
                        var _top = item.ItemRect.Top;
                        var _bottom = item.ItemRect.Top + item.ItemRect.Height;


                        // An item counts as visible if its bottom or top falls inside the band, or
                        // if it spans the whole band.
                        if ((_bottom >= viewportTop && _bottom <= viewportBottom) || (_top >= viewportTop && _top <= viewportBottom) || (_top <= viewportTop && _bottom >= viewportBottom))
                        {
                            if (item.Index < lowest)
                                lowest = item.Index;

                            if (item.Index > toppers)
                                toppers = item.Index;

                            item.InView = true;
                        }
                    }
                }


                if (layoutItems.Count > 0)
                {
                    // When nothing falls in the band, the start stays 0 and the end stays −1, so
                    // nothing is realized.
                    if (lowest != int.MaxValue)
                        firstItemIndex = lowest;

                    lastItemIndex = toppers;

                    // The anchor is the lowest visible index, which need not be the top-most item
                    // on screen. OffDiff is measured from the current offset in the same way as in
                    // AutoHeight.
                    focusOnItem = layoutItems[firstItemIndex];
                    focusOnItem.OffDiff = point.Y - focusOnItem.ItemRect.Top;

                    FirstItemIndex = firstItemIndex;
                    FirstItemIndex_real = firstItemIndex;
                    LastItemIndex = lastItemIndex;
                    LastItemIndex_real = lastItemIndex;
                }
            }

            return layoutItems;
        }

        /// <summary>
        /// 计算内容区域的大小
        /// </summary>
        /// <returns></returns>
        private Size GetVirtualizingItemDesiredSize()
        {
            // Extent for the scroll bars. With no layout it is 0×0, and toBorder then reports
            // that.
            var itemDesiredSize = new Size(0, 0);

            if (viewWarpItems.Count <= 0)
                return itemDesiredSize;

            if (LayoutMode == LayoutType.AutoHeight)
            {
                var firstItem = viewWarpItems.First();
                var lastItem = viewWarpItems.Last();

                // AutoHeight width is the first row's summed ImageWidth (last item already
                // trimmed), and height is the bottom of the last item.
                itemDesiredSize = new Size(firstItem.LocalRow.Sum(w => w.MImage.ImageWidth), lastItem.ItemRect.Y + lastItem.ItemRect.Height);

                return itemDesiredSize;
            }

            // Column width is the sum of every column head's width. Height is the bottom of the
            // tallest column, which is always last in focusOnIndexs.
            int width = focusOnIndexs.Sum(i => viewWarpItems[i].MImage.ImageWidth);

            var bottomItem = viewWarpItems[focusOnIndexs.Last()].LocalRow.Last();

            itemDesiredSize = new Size(width, bottomItem.ItemRect.Y + bottomItem.ItemRect.Height);

            return itemDesiredSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            int smallestViewportItemIndex;
            int largestViewportItemIndex;


            // Both maps are rebuilt from scratch on every measure, so layout state never carries
            // over between passes except through focusOnItem and the model sizes.
            UIWarpItems.Clear();
            viewWarpItems.Clear();

            // Layout depends on point.Y, so SetVerticalOffset's InvalidateMeasure is what moves
            // the realized range.
            viewWarpItems = CalculateLayout(availableSize, out smallestViewportItemIndex, out largestViewportItemIndex);

            toBorder(availableSize);

            var children = InternalChildren;
            var generator = ItemContainerGenerator;

            //第一个元素的位置
            var startPos = generator.GeneratorPositionFromIndex(smallestViewportItemIndex);
            // A start position with offset 0 is an item that already has a container at that child
            // index. Otherwise the first new container goes right after the realized child the
            // position refers to.
            var childIndex = startPos.Offset == 0 ? startPos.Index : startPos.Index + 1;

            // Generation runs forward over the whole range; the final argument lets it start at an
            // item that is already realized.
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                for (int i = smallestViewportItemIndex; i <= largestViewportItemIndex; i++, childIndex++)
                {
                    bool newlyRealized = false;

                    var item = viewWarpItems[i];
                    var child = generator.GenerateNext(out newlyRealized) as UIElement;

                    // New containers are inserted at the child index that keeps InternalChildren
                    // in item order, or appended once past the end, and must be prepared before
                    // they are measured.
                    if (newlyRealized)
                    {
                        if (childIndex >= children.Count)
                            AddInternalChild(child);
                        else
                            InsertInternalChild(childIndex, child);

                        generator.PrepareItemContainer(child);
                    }
                    else
                    {
                        // For an already realized item, a null container is skipped. A container
                        // that is not the child at the expected slot causes that slot's child to
                        // be removed.
                        if (child == null)
                            continue;

                        if (child != children[childIndex])
                            RemoveInternalChildRange(childIndex, 1);
                    }

                    //通知WarpItem类当前元素
                    item.newlyRealized = newlyRealized;

                    var itemRect = item.ItemRect;
                    UIWarpItems[child] = item;

                    // Each child is measured to its computed rectangle.
                    child.Measure(new Size(itemRect.Width, itemRect.Height));
                }
            }

            // Containers outside the range (AutoHeight) or not marked InView (columns) are
            // released after the range is generated.
            CleanUpItems(smallestViewportItemIndex, largestViewportItemIndex);

            // The panel asks for exactly the available size, using 0 for an infinite dimension,
            // rather than its content size; the extent is reported separately through IScrollInfo.
            RenderSetting_RenderSize = new Size(
                double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);

            return RenderSetting_RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Skips arranging while a buffered resize is pending, but only once the one-second
            // load flag is set.
            if (viewportSizeChanged && loadCompleted)
                return finalSize;

            toBorder(finalSize);

            // A single number combining row target and size. Any change to realizeHeight, width or
            // height makes the key differ.
            var toleranceValue = realizeHeight * (decimal)finalSize.Width * (decimal)finalSize.Height;

            // The first arrange records the key and anchors on the current focused item.
            if (equalToleranceValue == decimal.Zero)
            {
                equalToleranceValue = toleranceValue;

                if (focusOnItem != null)
                    command = focusOnItem.Index;
            }
            else if (toleranceValue != equalToleranceValue)
            {
                // When the key changes with no items, the anchor and offset reset to the top.
                if (viewWarpItems.Count <= 0)
                {
                    command = 0;
                    focusOnItem = null;
                    point.Y = 0;
                }
                else
                {
                    //尺寸改变后回到之前关注的元素
                    if (command != 0)
                    {
                        // Finds the anchored item in the new layout and scrolls so its top plus
                        // stored OffDiff is at the viewport top.
                        var commandItem = viewWarpItems.FirstOrDefault(w => w.Index == command);

                        // Skipped without a ScrollViewer or if the anchor index no longer exists.
                        if (commandItem != null && scrollOwner != null)
                            scrollOwner.ScrollToVerticalOffset(commandItem.ItemRect.Top + commandItem.OffDiff);
                    }

                    equalToleranceValue = toleranceValue;

                    // The anchor moves to the current focused item only when it is not in the
                    // focused item's LocalRow. Within one AutoHeight row the anchor stays put.
                    if (focusOnItem != null && focusOnItem.LocalRow.FirstOrDefault(w => w.Index == command) == null)
                        command = focusOnItem.Index;
                }
            }
            else if (focusOnItem != null && focusOnItem.LocalRow.FirstOrDefault(w => w.Index == command) == null)
            {
                // The same anchor update runs when the size key is unchanged, so the anchor
                // follows ordinary scrolling.
                command = focusOnItem.Index;
            }

            // Children missing from UIWarpItems were not realized in the last measure and are left
            // unarranged.
            foreach (UIElement child in InternalChildren)
            {
                if (child == null)
                    continue;
                
                if (!UIWarpItems.ContainsKey(child))
                    continue;

                var warpItem = UIWarpItems[child];

                // Placed at content coordinates; the TranslateTransform supplies the scroll offset
                // visually.
                child.Arrange(warpItem.ItemRect);
            }

            return finalSize;
        }
        #endregion

        #region Event/Measure
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    // Only the UI containers at the reported position are dropped here. Positions
                    // of all items are recomputed on the next measure.
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }
        #endregion

        #region IScrollInfo
        /// <summary>
        /// Stored for the ScrollViewer but not consulted; horizontal scroll methods do nothing.
        /// </summary>
        public bool CanHorizontallyScroll
        {
            get => canScroll;
            set
            {
                if (canScroll == value) return;
                canScroll = value;
            }
        }

        /// <summary>
        /// Stored for the ScrollViewer only; vertical scrolling works whatever this holds.
        /// </summary>
        public bool CanVerticallyScroll
        {
            get => canScrollCache;
            set
            {
                if (canScrollCache == value) return;
                canScrollCache = value;
            }
        }

        public double ExtentHeight => extensionSize.Height;

        public double ExtentWidth => extensionSize.Width;

        public double HorizontalOffset => point.X;

        public double VerticalOffset => point.Y;

        public double ViewportHeight => viewportSize.Height;

        public double ViewportWidth => viewportSize.Width;

        /// <summary>
        /// One line is ScrollHeight pixels, clamped by SetVerticalOffset.
        /// </summary>
        public void LineDown()
        {
            SetVerticalOffset(VerticalOffset + ScrollHeight);
        }

        public void LineLeft()
        {
        }

        public void LineRight()
        {
        }

        public void LineUp()
        {
            SetVerticalOffset(VerticalOffset - ScrollHeight);
        }

        /// <summary>
        /// Scrolls just far enough to bring a descendant fully into view. It returns the viewport
        /// rectangle after the move, or Rect.Empty for empty input, null, the panel itself or a
        /// non-descendant.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            if (rectangle.IsEmpty)
                return Rect.Empty;

            if (visual == null || visual == this)
                return Rect.Empty;

            if (!IsAncestorOf(visual))
                return Rect.Empty;

            var element = visual as FrameworkElement;

            // The position relative to the panel is in content coordinates, because the panel's
            // own RenderTransform is not part of this transform.
            var p = visual.TransformToAncestor(this).Transform(new Point(0, 0));

            //加上当前的滚动偏移
            p.Offset(0, translateTransform.Y);

            // Adding the current (possibly mid-animation) translate Y turns it into viewport
            // coordinates. Example: offset 1000 and an item at content y 900 give −100, so the
            // offset becomes 900.
            var itemRect = new Rect(p, element.RenderSize);

            // An item above the viewport scrolls up to its top; an item below scrolls so its
            // bottom meets the viewport bottom.
            if (itemRect.Top < 0)
            {
                SetVerticalOffset(VerticalOffset + itemRect.Top);
            }
            else if (itemRect.Top + itemRect.Height > viewportSize.Height)
            {
                SetVerticalOffset(itemRect.Top + itemRect.Height + VerticalOffset - viewportSize.Height);
            }

            return new Rect(HorizontalOffset, VerticalOffset, ViewportWidth, ViewportHeight);
        }

        public void MouseWheelDown()
        {
            // When linked to the owner and its IsWheelEnable is false (SetVerticalOffset sets it
            // so at offset 0), wheel-down does nothing until the property is set true again.
            if (toBorderElement != null && !GetIsWheelEnable(toBorderElement))
                return;

            // The wheel moves ScrollHeight times the system's lines-per-notch setting.
            SetVerticalOffset(VerticalOffset + ScrollHeight * SystemParameters.WheelScrollLines);
        }

        public void MouseWheelLeft()
        {
        }

        public void MouseWheelRight()
        {
        }

        public void MouseWheelUp()
        {
            // When linked to the owner and already at the top, wheel-up is ignored.
            if (toBorderElement != null && !(VerticalOffset > 0))
                return;

            SetVerticalOffset(VerticalOffset - ScrollHeight * SystemParameters.WheelScrollLines);
        }

        /// <summary>
        /// A page is pageScrollCount steps, set in toBorder from the viewport height.
        /// </summary>
        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + pageScrollCount * ScrollHeight);
        }

        public void PageLeft()
        {
        }

        public void PageRight()
        {
        }

        public void PageUp()
        {
            SetVerticalOffset(VerticalOffset - pageScrollCount * ScrollHeight);
        }

        public ScrollViewer ScrollOwner
        {
            get => scrollOwner;
            set
            {
                if (scrollOwner == value) return;
                scrollOwner = value;
            }
        }

        public void SetHorizontalOffset(double horizontalOffset)
        {
        }

        /// <summary>
        /// Clamps into 0 to extent − viewport. Content no taller than the viewport always gives 0.
        /// Example: extent 3000, viewport 800, request 2500 gives 2200.
        /// </summary>
        private double ValidateVerticalOffset(double verticalOffset)
        {
            if (verticalOffset < 0)
                return 0;
            if (viewportSize.Height >= extensionSize.Height)
                return 0;
            if (verticalOffset + viewportSize.Height >= extensionSize.Height)
            {
                return extensionSize.Height - viewportSize.Height;
            }
            return verticalOffset;
        }

        /// <summary>
        /// 改变垂直偏移
        /// </summary>
        /// <param name="verticalOffset"></param>
        public void SetVerticalOffset(double verticalOffset)
        {
            // The clamp uses the extent and viewport from the last toBorder call.
            verticalOffset = ValidateVerticalOffset(verticalOffset);

            isViewportScrollChanged = true;

            point.Y = verticalOffset;

            if (scrollOwner != null)
            {
                scrollOwner.InvalidateScrollInfo();
                // Turned on for the ScrollViewer so the translated panel is clipped to the
                // viewport.
                scrollOwner.ClipToBounds = true;
            }

            //回到顶部时关闭滚轮
            if (verticalOffset == 0 && toBorderElement != null)
                SetIsWheelEnable(toBorderElement, false);

            // The visual shift lags the stored offset by 200 ms, while the next measure already
            // realizes items for the target offset.
            var doubleAnimation = new DoubleAnimation();
            doubleAnimation.To = -verticalOffset;
            doubleAnimation.Duration = TimeSpan.FromMilliseconds(200d);

            // Compose starts the new animation from the running one's current value, so rapid
            // wheel steps stay continuous.
            translateTransform.BeginAnimation(TranslateTransform.YProperty, doubleAnimation, HandoffBehavior.Compose);

            // Forces CalculateLayout to run again with the new point.Y.
            this.InvalidateMeasure();
        }
        #endregion

        /// <summary>
        /// Does nothing without a ScrollViewer. Otherwise it scrolls to the top and clears the
        /// resize anchor so a later size change does not jump back.
        /// </summary>
        public void ScrollToHome()
        {
            if (scrollOwner == null)
                return;

            scrollOwner.ScrollToHome();

            command = 0;
        }

        private sealed partial class BufferedAction<T>
        {
            public MBufferList<T> mBufferList;
            public int time;
            public MImageSmoothView owner;
            public Action<T> action;
            public Action pendingAction;

            /// <summary>
            /// Starts processing the shared list through a delegate cached on this instance. Since
            /// AddBuffer makes a new instance per value, the cache lasts only for one call.
            /// </summary>
            internal void Start()
            {
                var run = pendingAction ?? (pendingAction = ProcessBufferAsync);

                // Nothing runs while the list's isLoad flag is set.
                if (!mBufferList.isLoad)
                    run();
            }
        }

        /// <summary>
        /// Pairs one buffered value with the BufferedAction that owns the callback.
        /// </summary>
        private sealed class BufferedValue<T>
        {
            public T once;
            public BufferedAction<T> parent;

            internal void InvokeBuffered()
            {
                // Passes the stored value to the owner's callback; a null callback is skipped.
                parent.action?.Invoke(once);
            }
        }
    }
}
