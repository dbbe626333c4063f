using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace PelneZa.Controls
{
    /// <summary>
    /// This panel still uses math to perform layouts, but this code realizes that the setting of the child position can be delayed 
    /// until after the panel's size has been reported to the parent panel.  This removes the need for any recursion during the layout 
    /// pass no matter how many times items are added or removed.
    /// 此面板仍然使用数学进行布局，但此代码意识到子项位置的设置可以延迟
    /// 向父面板报告面板大小后。这样就不需要在布局中进行任何递归了
    /// 通行证，无论项目添加或删除多少次。
    /// </summary>
    public class BalancedWrapPanel : VirtualizingPanel, IScrollInfo
    {
        #region Member Variables
        /// <summary>
        /// extent and viewport are refreshed at the start of every measure pass; the IScrollInfo
        /// getters below only read them.
        /// </summary>
        private Size extent = new Size(0, 0);
        private Size viewport = new Size(0, 0);
        /// <summary>
        /// offset is only reassigned in MeasureOverride, where it goes through
        /// UIElementHelper.EnsureValidOffset against the new extent.
        /// </summary>
        private Point offset;
        private IItemContainerGenerator generator;
        private UIElementCollection uiElementCollection;
        /// <summary>
        /// Index of the first item to generate from. It is -1 until an Add sets it, and
        /// OnClearChildren puts it back to -1.
        /// </summary>
        private int itemStart = -1;
        private Storyboard storyboard;
        private TimeSpan duration;
        #endregion Member Variables
        #region Dependency Properties
        /// <summary>
        /// Default 100. Every change re-coerces ItemHeight through ItemWidthPropertyChanged, and
        /// CoerceItemDimensionValue runs on each value set.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(double), typeof(BalancedWrapPanel), new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsMeasure, ItemWidthPropertyChanged, CoerceItemDimensionValue));
        [System.ComponentModel.TypeConverter(typeof(LengthConverter))]
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }
        /// <summary>
        /// Default 0. Setting ItemProportions writes this property as width times proportion, and
        /// CalculateExtent uses it for the row pitch.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(double), typeof(BalancedWrapPanel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
        /// <summary>
        /// NaN by default. During coercion a value close to -1 is treated the same as NaN.
        /// </summary>
        public static readonly DependencyProperty ItemProportionsProperty = DependencyProperty.Register("ItemProportions", typeof(double), typeof(BalancedWrapPanel), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure, ItemPropertionsPropertyChanged, CoerceItemPropertionsValue));
        public double ItemProportions
        {
            get { return (double)GetValue(ItemProportionsProperty); }
            set { SetValue(ItemProportionsProperty, value); }
        }
        public static readonly DependencyProperty ItemHeightOffsetProperty = DependencyProperty.Register("ItemHeightOffset", typeof(double), typeof(BalancedWrapPanel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public double ItemHeightOffset
        {
            get { return (double)GetValue(ItemHeightOffsetProperty); }
            set { SetValue(ItemHeightOffsetProperty, value); }
        }
        public static readonly DependencyProperty HorizontalSpacingProperty = DependencyProperty.Register("HorizontalSpacing", typeof(double), typeof(BalancedWrapPanel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public double HorizontalSpacing
        {
            get { return (double)GetValue(HorizontalSpacingProperty); }
            set { SetValue(HorizontalSpacingProperty, value); }
        }
        public static readonly DependencyProperty VerticalSpacingProperty = DependencyProperty.Register("VerticalSpacing", typeof(double), typeof(BalancedWrapPanel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public double VerticalSpacing
        {
            get { return (double)GetValue(VerticalSpacingProperty); }
            set { SetValue(VerticalSpacingProperty, value); }
        }
        /// <summary>
        /// Registered with plain PropertyMetadata, so changing Columns does not by itself schedule
        /// a new measure or arrange. It caps items per row, sizes the row when width is infinite,
        /// and divides the child count in the height calculation.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(BalancedWrapPanel), new PropertyMetadata(0));
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }
        /// <summary>
        /// Set only at the end of MeasureOverride, to the number of rows that pass opened.
        /// </summary>
        public int Rows
        {
            get;
            private set;
        }
        #endregion
        #region IScrollInfo Interface Implementation
        public bool CanHorizontallyScroll
        {
            get { return true; }
            // The value passed in is ignored; the setter only configures a ScrollViewer found
            // exactly three levels up.
            set
            {
                // if this panel is a logical child of a scroll viewer, set scrolling properties, otherwise ignore
                DependencyObject parent = VisualTreeHelper.GetParent(this);
                // Expected chain is this panel, its ItemsPresenter, a Panel, then the
                // ScrollViewer. Any other nesting leaves the viewer untouched.
                if (parent != null && parent is ItemsPresenter)
                {
                    Panel itemsHost = VisualTreeHelper.GetParent(parent) as Panel;
                    if (itemsHost != null)
                    {
                        ScrollViewer scrollOwner = VisualTreeHelper.GetParent(itemsHost) as ScrollViewer;
                        if (scrollOwner != null)
                        {
                            scrollOwner.CanContentScroll = true;
                            // Content scrolling hands the offsets to this IScrollInfo, and the
                            // horizontal bar is hidden.
                            scrollOwner.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                        }
                    }
                }
            }
        }
        public bool CanVerticallyScroll
        {
            get { return true; }
            set
            {
                // if this panel is a logical child of a scroll viewer, set scrolling properties, otherwise ignore
                DependencyObject parent = VisualTreeHelper.GetParent(this);
                // Same walk as CanHorizontallyScroll, hiding the vertical bar instead.
                if (parent != null && parent is ItemsPresenter)
                {
                    Panel itemsHost = VisualTreeHelper.GetParent(parent) as Panel;
                    if (itemsHost != null)
                    {
                        ScrollViewer scrollOwner = VisualTreeHelper.GetParent(itemsHost) as ScrollViewer;
                        if (scrollOwner != null)
                        {
                            scrollOwner.CanContentScroll = true;
                            scrollOwner.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                        }
                    }
                }
            }
        }
        public double ExtentHeight
        {
            get { return extent.Height; }
        }
        public double ExtentWidth
        {
            get { return extent.Width; }
        }
        public double HorizontalOffset
        {
            get { return offset.X; }
        }
        /// <summary>
        /// The assigned owner is not stored, and the getter always returns null.
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get { return null; }
            set { }
        }
        public double VerticalOffset
        {
            get { return offset.Y; }
        }
        public double ViewportHeight
        {
            get { return viewport.Height; }
        }
        public double ViewportWidth
        {
            get { return viewport.Width; }
        }
        public void SetHorizontalOffset(double offset)
        {
            /*
             * From the documentation:
             * 
             * Setting the offset raises the ScrollViewer.ScrollChanged event. However, you should not rely on this event 
             * to update your control interface. The scroller's behavior is to reestablish the Offset automatically when 
             * the next layout pass occurs. (The layout pass might occur very soon.) Offset can only be reestablished with 
             * values appropriate for the current Extent, which can update at any time.
             * Because the SetVerticalOffset and SetHorizontalOffset methods clamp offset values to the valid range of this 
             * value, you should only set values to and from these properties and let the value clamping do all the range checking.
            */
        }
        public void SetVerticalOffset(double offset)
        {
            // see previous method (SetHorizontalOffset) for more info
        }
        #endregion IScrollInfo Interface Implementation
        #region Constructor
        public BalancedWrapPanel()
        {
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Clears the generator and the children.
        /// </summary>
        protected override void OnClearChildren()
        {
            // Needs OnInitialized to have run first, because before that both cached fields are
            // null.
            generator.RemoveAll();
            uiElementCollection.Clear();
            itemStart = -1;
        }
        /// <summary>
        /// This method gets called when this panel is first initialized.  Run through the logic and initialize the scroll information.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            // Cached once here; all later methods use these fields rather than the properties.
            generator = this.ItemContainerGenerator;
            uiElementCollection = this.Children;
            // Since this panel is about a wrapping panel of a single, non-hierarchical control and since the turorial focuses on that,
            // this code considers it a 1:1 mapping and directly uses the element manager.
            Verify.IsTrue(generator != null);
        }
        /// <summary>
        /// Cleans up the items by removing ones that are outside of a given range.
        /// </summary>
        public void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
            // Walks backwards so removing child i does not shift the children still to be checked.
            // GeneratorPosition(i, 0) names the realized container at child index i, so children
            // and generator must stay in the same order.
            for (int i = uiElementCollection.Count - 1; i >= 0; i--)
            {
                GeneratorPosition childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                // The range is inclusive at both ends; a child whose item index equals either
                // bound is kept.
                if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
                {
                    // Removes the container from the generator and from the visual children
                    // together, keeping both lists aligned.
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                    if (itemIndex < itemStart)
                        itemStart++;
                }
            }
        }
        /// <summary>
        /// Measures the child elements of this panel in anticipation of arranging them during the <see cref="ArrangeOverride(Size)"/> pass.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // Offset 0 means the item at itemStart already has a container at startPos.Index;
            // otherwise its container goes right after that child.
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(itemStart);
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            // Every GenerateNext call below must sit inside this using, because disposing it ends
            // the generation session. The true flag lets generation begin at an already realized
            // item.
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                viewport = constraint;
                // Computed from the children left by the previous pass, before cleanup and
                // generation change the count.
                extent = CalculateExtent();
                offset = UIElementHelper.EnsureValidOffset(constraint, extent, offset);
                // Before anything is generated, this drops every container whose item index lies
                // outside itemStart to the item just before childIndex.
                CleanUpItems(itemStart, generator.IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0)) - 1);
                double itemWidth = ItemWidth;
                double availableWidth;
                // An infinite width comes from a horizontally unbounded parent. The width then
                // becomes ItemWidth × Columns with no spacing, e.g. 100 × 4 = 400.
                if (double.IsInfinity(constraint.Width))
                    availableWidth = itemWidth * Columns;
                else
                    availableWidth = constraint.Width;
                // Holds ItemWidth × ItemProportions, or ItemHeight while ItemProportions is NaN.
                double itemHeight = double.IsNaN(ItemProportions) ? ItemHeight : CalculateItemHeight(availableWidth);
                // y is the top of the current row relative to the viewport, so rows scrolled above
                // start at negative values.
                double y = -VerticalOffset;
                int actualColumns = 0;
                int actualRows = 1;
                double offsetX = 0;
                while (true)
                {
                    // A row closes when it holds Columns items or when the next item would run
                    // past the available width.
                    if ((Columns > 0 && actualColumns == Columns) || offsetX + itemWidth > availableWidth)
                    {
                        if(actualRows == 1)
                            offsetX = (availableWidth - UIElementHelper.DoubleValueMax(actualColumns * (itemWidth + HorizontalSpacing) - HorizontalSpacing, 0)) / 2;
                        // The test uses the top of the row just filled, so one row starting at or
                        // below the viewport bottom is still generated. With height 300 and a 110
                        // pitch, rows open at 0, 110, 220 and 330 before the loop stops.
                        if (y >= constraint.Height)
                            break;
                        y += itemHeight + VerticalSpacing;
                        actualRows++;
                        actualColumns = 0;
                        offsetX = 0;
                        continue;
                    }
                    bool newlyRealized = false;
                    var child = generator.GenerateNext(out newlyRealized) as UIElement;
                    // Null means the generator has run out of items. A container that is not a
                    // UIElement also ends the loop here.
                    if (child == null)
                        break;
                    // Only new containers are inserted, since reused ones are already in Children.
                    // Inserting at childIndex keeps child order equal to generator order, which
                    // CleanUpItems relies on.
                    if (newlyRealized)
                    {
                        if (childIndex >= uiElementCollection.Count)
                            AddInternalChild(child);
                        else
                            InsertInternalChild(childIndex, child);
                    }
                    var itemProportions = ItemProportions;
                    if (!double.IsNaN(itemProportions))
                        itemHeight = itemWidth * itemProportions;
                    else
                        itemHeight = ItemHeight;
                    var s = new Size(itemWidth, itemHeight);
                    // Every child is measured at exactly one cell; ArrangeOverride later reads
                    // each DesiredSize.
                    child.Measure(s);
                    offsetX += itemWidth + HorizontalSpacing;
                    actualColumns++;
                    childIndex++;
                }
                // Counts rows opened, so a row opened just before the items run out is counted
                // even if it stays empty.
                Rows = actualRows;
                this.InvalidateArrange();
                for (int i = 0; i < uiElementCollection.Count; i++)
                    UIElementHelper.EnsureValidElementSize(uiElementCollection[i].DesiredSize, new Size(itemWidth, itemHeight));
                Size totalSize = new Size(0, 0);
                // Height covers only realized containers, not the whole list. It uses ceil(count /
                // Columns) rows: 10 children in 4 columns give 3 rows, and with 150-high items and
                // spacing 10 that is 3 × 150 + 2 × 10 = 470.
                totalSize.Height = available(uiElementCollection, itemHeight);
                // The panel always asks for the full width it was offered, or for ItemWidth ×
                // Columns when that width was infinite.
                totalSize.Width = availableWidth;
                return totalSize;
                // Local function declared after the return. It is still callable and captures
                // constraint from MeasureOverride.
                double available(UIElementCollection children, double childHeight)
                {
                    // With Columns 0 the number of rows opened by this pass is used instead.
                    double rows = Columns > 0 ? Math.Ceiling(Convert.ToDouble(children.Count) / Columns) : Rows;
                    if(double.IsPositiveInfinity(constraint.Width))
                    {
                        // Under an infinite width, everything is treated as one row.
                        rows = 1;
                    }
                    return rows * childHeight + (rows - 1) * VerticalSpacing;
                }
            }
        }
        /// <summary>
        /// Called when the collection of items changes.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(args.Position.Index);
            // Same mapping as in MeasureOverride: Offset 0 means a container already sits at
            // startPos.Index.
            int UIchildIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Returning here skips InvalidateMeasure, and the using still ends the
                        // generator session.
                        if (args.ItemCount == 0)
                            return;
                        // Any Add drops every visual child and makes the insertion point the first
                        // item generated in the next measure.
                        generator.RemoveAll();
                        uiElementCollection.Clear();
                        itemStart = args.Position.Index;
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        for (int i = 0; i < args.ItemUICount; ++i)
                        {
                            if (UIchildIndex < uiElementCollection.Count)
                            {
                                // Removing at the same index repeatedly takes consecutive
                                // children, since each removal shifts the rest down. The index
                                // check stops the loop once no child is left at that index.
                                uiElementCollection.RemoveAt(UIchildIndex);
                                generator.Remove(new GeneratorPosition(args.Position.Index, 0), 1);
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        for (int i = 0; i < args.ItemUICount; ++i)
                        {
                            if (uiElementCollection.Count > 0)
                            {
                                uiElementCollection.RemoveAt(UIchildIndex);
                                // The new item's container takes the slot, so the child count and later
                                // indices stay unchanged.
                                bool newlyRealized;
                                var child = generator.GenerateNext(out newlyRealized) as UIElement;
                                uiElementCollection.Insert(UIchildIndex, child);
                                generator.PrepareItemContainer(child);
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Move:
                        for (int i = 0; i < args.ItemUICount; ++i)
                        {
                            if (uiElementCollection.Count > 0)
                            {
                                // A move is handled like a removal at the old position.
                                uiElementCollection.RemoveAt(UIchildIndex);
                                generator.Remove(new GeneratorPosition(args.Position.Index, 0), 1);
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // Clears only the visual children; itemStart keeps its value.
                        Children.Clear();
                        break;
                    default:
                        // NotifyCollectionChangedAction has only the five cases above, so this
                        // throws only for an out-of-range value.
                        Verify.IsTrue(false);
                        break;
                }
                // Every handled change schedules a new measure pass.
                this.InvalidateMeasure();
            }
        }
        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double x = 0, y = 0;
            int columns = 0;
            int perRow = 0;
            double actualColumns = 0;
            double actualItemWidth = 0;
            for (int i = 0; i < uiElementCollection.Count; ++i)
            {
                var child = uiElementCollection[i];
                // The first child of each row sets the width used for the whole row.
                if (columns++ == 0)
                {
                    actualItemWidth = child.DesiredSize.Width;
                    // With Columns 0 a row holds as many items as fit the width, as in MeasureOverride.
                    perRow = Columns > 0 ? Columns : Math.Max(1, (int)((finalSize.Width + HorizontalSpacing) / (actualItemWidth + HorizontalSpacing)));
                    actualColumns = perRow * (child.DesiredSize.Width + HorizontalSpacing) - HorizontalSpacing;
                }
                x = (finalSize.Width - UIElementHelper.DoubleValueMax(actualColumns, 0)) / 2 + (columns - 1) * (actualItemWidth + HorizontalSpacing);
                // Same wrap rule as MeasureOverride, tested after x is computed for the current
                // child.
                if (columns == perRow || x + actualItemWidth > finalSize.Width)
                    columns = 0;
                child.Arrange(new Rect(x, y, actualItemWidth, child.DesiredSize.Height));
                // The row's last child is arranged before y moves down, so it shares the row's y.
                // The step down uses that child's own height.
                if (columns == 0)
                    y += child.DesiredSize.Height + VerticalSpacing;
            }
            // Reports exactly the size it was given.
            return finalSize;
        }
        /// <summary>
        /// Scrolls down within content by one item.
        /// </summary>
        public void LineDown()
        {
            // One line is a fixed 21 units vertically, while the horizontal line methods step by
            // 1.
            SetVerticalOffset(offset.Y + 21);
        }
        /// <summary>
        /// Scrolls left within content by one item.
        /// </summary>
        public void LineLeft()
        {
            SetHorizontalOffset(offset.X - 1);
        }
        /// <summary>
        /// Scrolls right within content by one item.
        /// </summary>
        public void LineRight()
        {
            SetHorizontalOffset(offset.X + 1);
        }
        /// <summary>
        /// Scrolls up within content by one item.
        /// </summary>
        public void LineUp()
        {
            SetVerticalOffset(offset.Y - 21);
        }
        /// <summary>
        /// Returns an empty rectangle, so bringing a child into view never scrolls this panel.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            /*
             * From the documentation:
             * 
             * 
             * For a scrolling parent to understand how it might be viewing the child, the child must know about the parent's scrollable area. 
             * To do this, the child passes its own bounding rectangle to the parent by calling the MakeVisible method. The parent can compute 
             * how much scrolling is necessary to display the child object. The scroll is performed, and the method returns a new rectangle 
             * expressed in the coordinate space of the viewing region that is an approximation of where the child actually is within the viewing region.
             * 
            */
            // return Rect.Empty to prevent accidental scrolling
            return Rect.Empty;
        }
        /// <summary>
        /// Scrolls down within content by one page.
        /// </summary>
        public void PageDown()
        {
            SetVerticalOffset(offset.Y + viewport.Height);
        }
        /// <summary>
        /// Scrolls left within content by one page.
        /// </summary>
        public void PageLeft()
        {
            SetHorizontalOffset(offset.X - viewport.Width);
        }
        /// <summary>
        /// Scrolls right within content by one page.
        /// </summary>
        public void PageRight()
        {
            SetHorizontalOffset(offset.X + viewport.Width);
        }
        /// <summary>
        /// Scrolls up within content by one page.
        /// </summary>
        public void PageUp()
        {
            SetVerticalOffset(offset.Y - viewport.Height);
        }
        /// <summary>
        /// Scrolls down within content after a user clicks the wheel button.
        /// </summary>
        public void MouseWheelDown()
        {
            // Moves WheelScrollLines lines of 21 units each, e.g. 3 × 21 = 63. The horizontal
            // wheel methods step by WheelScrollLines alone.
            SetVerticalOffset(offset.Y + SystemParameters.WheelScrollLines * 21);
        }
        /// <summary>
        /// Scrolls left within content after a user clicks the wheel button.
        /// </summary>
        public void MouseWheelLeft()
        {
            SetHorizontalOffset(offset.X - SystemParameters.WheelScrollLines);
        }
        /// <summary>
        /// Scrolls right within content after a user clicks the wheel button.
        /// </summary>
        public void MouseWheelRight()
        {
            SetHorizontalOffset(offset.X + SystemParameters.WheelScrollLines);
        }
        /// <summary>
        /// Scrolls up within content after a user clicks the wheel button.
        /// </summary>
        public void MouseWheelUp()
        {
            SetVerticalOffset(offset.Y - SystemParameters.WheelScrollLines * 21);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Calculates the extent (total size) of the all the items combined, using the various constraints.
        /// </summary>
        Size CalculateExtent()
        {
            double rows;
            // Fractional counts are kept: a 450-wide viewport with ItemWidth 100 gives 4.5
            // columns. An infinite width puts every child on one row.
            double columns = UIElementHelper.DoubleValueMin(uiElementCollection.Count, viewport.Width / ItemWidth);
            // 10 children over 4.5 columns give ceil(2.22) = 3 rows, and no children give 0 rows.
            rows = (uiElementCollection.Count == 0) ? 0 : Convert.ToDouble(Math.Ceiling(uiElementCollection.Count / columns));
            double calculatedItemHeight = CalculateItemHeight(columns * ItemWidth + VerticalSpacing);
            // Both sizes drop one trailing spacing: 4.5 × (100 + 10) − 10 = 485 wide, and with
            // ItemHeight 150 and spacing 10, 3 × 160 − 10 = 470 high. With no rows, the height
            // comes out as −VerticalSpacing.
            return new Size(columns * (ItemWidth + HorizontalSpacing) - HorizontalSpacing, (this.ItemHeight + VerticalSpacing) * rows - VerticalSpacing);
        }
        /// <summary>
        /// Calculates the item height.
        /// </summary>
        double CalculateItemHeight(double width)
        {
            // The width argument takes no part in the result. For example 120 × 0.75 = 90, and the
            // result is NaN while ItemProportions is NaN.
            return ItemWidth * this.ItemProportions;
        }
        #endregion
        #region Coerce Value Callbacks
        /// <summary>
        /// This is used to make sure we have a valid values for all of the dimensions.
        /// </summary>
        static object CoerceItemDimensionValue(DependencyObject d, object baseValue)
        {
            BalancedWrapPanel panel = (BalancedWrapPanel)d;
            // if user sets the value to NaN or something invalid, ignore it and use existing width
            double value = (double)baseValue;
            // NaN, values close to -1 and positive infinity fall back to the value already stored
            // for ItemWidth.
            if (Double.IsNaN(value) || UIElementHelper.DoubleVeryClose(value, -1d) || double.IsPositiveInfinity(value))
                value = (double)panel.GetValue(ItemWidthProperty);
            // When proportions are set, ItemHeight becomes the width × ItemProportions, e.g.
            // 100 × 1.5 = 150.
            if (!double.IsNaN(panel.ItemProportions))
                panel.ItemHeight = value * panel.ItemProportions;
            return value;
        }
        static object CoerceItemPropertionsValue(DependencyObject d, object baseValue)
        {
            BalancedWrapPanel panel = (BalancedWrapPanel)d;
            double value = (double)baseValue;
            var itemWidth = panel.ItemWidth;
            var itemHeight = panel.ItemHeight;
            // A value close to -1 is treated like NaN.
            if (!double.IsNaN(value) && !UIElementHelper.DoubleVeryClose(value, -1))
            {
                itemHeight = itemWidth * value;
                // Writes ItemHeight as a local value, e.g. 100 × 1.5 = 150.
                panel.ItemHeight = itemHeight;
            }
            else
                value = itemHeight / itemWidth;
            return value;
        }
        #endregion Coerce Value Callbacks
        #region Property Changed Handlers
        /// <summary>
        /// This method is invoked when the ItemProportions property changes.  This is needed instead of just using
        /// CoerceItemDimensionValue() since that only detects a change in the value of ItemHeight, not ItemProportions.
        /// </summary>
        private static void ItemPropertionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            BalancedWrapPanel panel = (BalancedWrapPanel)d;
            // ItemHeight registers no coercion callback, so only the ItemWidth call below runs
            // custom logic, with the new proportion already stored.
            panel.CoerceValue(ItemHeightProperty);
            panel.CoerceValue(ItemWidthProperty);
        }
        /// <summary>
        /// This method is invoked when the ItemWidth property changes.  This is needed instead of just using
        /// CoerceItemDimensionValue() since that only detects a change in the value of VerticalSpacing, not ItemWidth.
        /// </summary>
        private static void ItemWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            BalancedWrapPanel panel = (BalancedWrapPanel)d;
            // ItemProportions is not re-coerced here, so a width change leaves the stored
            // proportion as it was.
            panel.CoerceValue(ItemHeightProperty);
        }
        #endregion Property Changed Handlers
        #region UI Animation Functionality
        /// <summary>
        /// Gets or sets the amount of time the animation should last while scrolling.
        /// </summary>
        public TimeSpan Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }
        #endregion UI Animation Functionality
    }
}
