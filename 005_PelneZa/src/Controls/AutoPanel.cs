/*
 * Lays out the children that implement IAutoPanelItem in wrapped lines and stores each one's slot
 * in its ArrangeRect, without calling Arrange on it. MeasureOverride measures those children and
 * adds up line sizes to report a desired size. ArrangeOverride and OnRenderSizeChanged run the
 * same line-filling loop against the available width. When an item no longer fits, the finished
 * line goes to DriveItemInLine, which reads the shared lineEndIndex field to find that line's
 * items and splits the line's width evenly among them. lineEndIndex must therefore be set right
 * before every DriveItemInLine call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Controls
{
    /// <summary>
    /// 动态排列子元素的Panel
    /// </summary>
    public class AutoPanel : WrapPanel
    {
        /// <summary>
        /// 尺寸变化时重新排列子项
        /// </summary>
        /// <param name="sizeInfo">尺寸信息</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Arrange
            if (this.Children.Count == 0)
            {
                // With no children there is nothing to place, so only the base handling runs.
                base.OnRenderSizeChanged(sizeInfo);
                return;
            }

            double lineWidth = 0;
            double lineHeight = 0;

            var items = this.ItemSource;
            // ActualWidth is the width just rendered, so this pass places items against the new
            // size rather than the measure constraint.
            var width = this.ActualWidth;
            // 行序号
            var lineNumber = 1;
            var lineItems = 0;
            // Count and ElementAtOrDefault both enumerate the filtered Children again on every
            // call; ElementAtOrDefault yields null only for an index past the end.
            for (int i = 0; i < items.Count(); ++i)
            {
                var item = items.ElementAtOrDefault(i);
                if (item == null)
                {
                    continue;
                }
                // 当前项目是否能单独放一行中
                var itemCurrentWidth = lineWidth + HorizontalSpacing + item.Width;
                // An item joins the current line when the width is negative, when the line is
                // still empty, or when it fits. The empty-line case means an item wider than the
                // panel still gets a line of its own.
                if (width < 0
                    || lineWidth == 0
                    || width >= itemCurrentWidth)
                {
                    // 当前宽度能放下当前项目
                    lineWidth = itemCurrentWidth;
                    lineHeight = Math.Max(lineHeight, item.Height);
                    ++lineItems;
                }
                else
                {
                    // 当前宽度不能放下当前项目
                    lineEndIndex = i;
                    // i is the first item of the next line, so the finished line ends just before
                    // it and its lineItems items are counted back from there.
                    DriveItemInLine(lineNumber, lineItems, lineWidth, lineHeight);
                    // The wrapping item opens the next line with its bare width, without
                    // HorizontalSpacing, and lineItems restarts at 1 for it.
                    lineWidth = item.Width;
                    lineHeight = item.Height;
                    ++lineNumber;
                    lineItems = 1;
                }
            }

            // 如果最后一给给行没有计算大小，就计算下
            // 网格布局可是会缺少最后一行的，没关系，只要间距相同最后一行是看不出来的
            if (lineWidth > 0)
            {
                // The last line ends at the item count, so lineEndIndex is set to that before the
                // final line is placed.
                lineEndIndex = items.Count();
                DriveItemInLine(lineNumber, lineItems, lineWidth, lineHeight);
            }

            // The base handler runs only after every ArrangeRect has been reassigned for the new
            // size.
            base.OnRenderSizeChanged(sizeInfo);
        }

        /// <summary>
        /// 获取/设置横向间距
        /// </summary>
        public double HorizontalSpacing { get; set; } = 0;

        /// <summary>
        /// 获取/设置竖直间距
        /// </summary>
        public double VerticalSpacing { get; set; } = 0;

        /// <summary>
        /// 子项的数量源
        /// </summary>
        public IEnumerable<IAutoPanelItem> ItemSource => Children.OfType<IAutoPanelItem>();

        /// <summary>
        /// Index just past the last item of the line being arranged
        /// </summary>
        private int lineEndIndex;

        /// <summary>
        /// 测量布局时重写此方法
        /// </summary>
        /// <param name="constraint">容器的范围</param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Measure
            double lineWidth = 0;
            double lineHeight = 0;

            var items = this.ItemSource;

            // These accumulate the desired size. They stay 0 when no child implements
            // IAutoPanelItem, so such a panel measures as 0 by 0.
            var resultWidth = 0d;
            var resultHeight = 0d;
            var width = constraint.Width;
            // 行序号
            var lineNumber = 1;
            var lineItems = 0;
            // Children that do not implement IAutoPanelItem are neither measured nor counted. The
            // rest are measured against the whole constraint, but the line arithmetic uses the
            // item's own Width and Height.
            foreach (var item in items)
            {
                (item as FrameworkElement)?.Measure(constraint);
                // 当前项是否能单独放一行中
                var itemCurrentWidth = lineWidth + HorizontalSpacing + item.Width;
                // A negative or infinite constraint width keeps every item on one line, because
                // infinity is never smaller than itemCurrentWidth.
                if (width < 0
                    || lineWidth == 0 // 第一次
                    || width >= itemCurrentWidth)
                {
                    // 当前宽度能放下当前项目
                    lineWidth = itemCurrentWidth;
                    lineHeight = Math.Max(lineHeight, item.Height);
                    ++lineItems;
                }
                else
                {
                    // 当前宽度不能放下当前项目
                    resultWidth = Math.Max(1, lineItems) * (HorizontalSpacing + item.Width);
                    // On a wrap, the width comes from the finished line's item count times the
                    // spacing plus the wrapping item's width: 2 items, spacing 10 and width 100
                    // give 220. The finished line's height plus VerticalSpacing is then added.
                    resultHeight += lineHeight + VerticalSpacing;
                    lineWidth = item.Width;
                    lineHeight = item.Height;
                    ++lineNumber;
                    lineItems = 1;
                }
            }

            // 如果最后一给给行没有计算大小，就计算下
            // 网格布局可是会缺少最后一行的，没关系，只要间距相同最后一行是看不出来的
            if (lineWidth > 0)
            {
                // With a finite constraint the desired width is at least the constraint width, so
                // a 300 constraint with lines of 220 reports 300. With an infinite constraint the
                // result is the larger of the recorded width and the last line.
                resultWidth = double.IsInfinity(width) ? Math.Max(resultWidth, lineWidth) : Math.Max(resultWidth, width);
                resultHeight += lineHeight + VerticalSpacing;
            }

            return new Size(resultWidth, resultHeight);
        }

        /// <summary>
        /// 排列子项
        /// </summary>
        /// <param name="finalSize">容器的范围</param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Arrange
            if (this.Children.Count == 0)
            {
                // Returning the full final size keeps the panel filling its slot even when it is
                // empty.
                return finalSize;
            }

            double lineWidth = 0;
            double lineHeight = 0;

            var items = this.ItemSource;
            var width = finalSize.Width;
            // 行序号
            var lineNumber = 1;
            var lineItems = 0;
            for (int i = 0; i < items.Count(); ++i)
            {
                var item = items.ElementAtOrDefault(i);
                if (item == null)
                {
                    continue;
                }
                // 当前项目是否能单独放一行中
                var itemCurrentWidth = lineWidth + HorizontalSpacing + item.Width;
                if (width < 0
                    || lineWidth == 0
                    || width >= itemCurrentWidth)
                {
                    // 当前宽度能放下当前项目
                    lineWidth = itemCurrentWidth;
                    lineHeight = Math.Max(lineHeight, item.Height);
                    ++lineItems;
                }
                else
                {
                    // 当前宽度不能放下当前项目
                    lineEndIndex = i;
                    // lineEndIndex = i was set just above, so DriveItemInLine counts this line's
                    // items back from the wrapping item.
                    DriveItemInLine(lineNumber, Math.Max(1, lineItems), lineWidth, lineHeight);
                    lineWidth = item.Width;
                    lineHeight = item.Height;
                    ++lineNumber;
                    lineItems = 1;
                }
            }

            // 如果最后一给给行没有计算大小，就计算下
            // 网格布局可是会缺少最后一行的，没关系，只要间距相同最后一行是看不出来的
            if (lineWidth > 0)
            {
                lineEndIndex = items.Count();
                DriveItemInLine(lineNumber, lineItems, lineWidth, lineHeight);
            }

            // finalSize is returned unchanged; the children's positions are held in their
            // ArrangeRect values.
            return finalSize;
        }

        /// <summary>
        /// 驱动一行内的项目，将其排列到正确的位置
        /// </summary>
        /// <param name="lineNumber">行数</param>
        /// <param name="lineItems">可排列子项数</param>
        /// <param name="lineWidth">总宽度</param>
        /// <param name="lineHeight">总高度</param>
        private void DriveItemInLine(int lineNumber, int lineItems, double lineWidth, double lineHeight)
        {
            // Items are taken counting back from lineEndIndex, the index just past this line's
            // last item, so the indices refer to this line's own children.
            for (int i = lineItems, rowIndex = 0; i >= 1; --i, ++rowIndex)
            {
                // 驱动行内元素排布
                var item = ItemSource.ElementAtOrDefault(lineEndIndex - i);
                if (item == null)
                {
                    continue;
                }
                // Horizontal lines take the line width minus the inner gaps and split it evenly:
                // lineWidth 220, 2 items and spacing 10 give (220-10)/2 = 105 each.
                var itemWidth = Orientation == Orientation.Horizontal ? (lineWidth - (lineItems - 1) * HorizontalSpacing) : item.Width;
                var itemHeight = Orientation == Orientation.Horizontal ? item.Height : (lineHeight - (lineItems - 1) * VerticalSpacing);
                if (Orientation == Orientation.Horizontal)
                {
                    itemWidth /= lineItems;
                    itemHeight = lineHeight;
                }
                else
                {
                    itemWidth = lineWidth;
                    itemHeight /= lineItems;
                }

                switch (Orientation)
                {
                    case Orientation.Vertical:
                        // Vertical orientation turns each line into a column at x =
                        // (lineNumber-1)*(lineWidth+HorizontalSpacing) and stacks the items
                        // downward in steps of lineHeight.
                        item.ArrangeRect = new Rect((lineNumber - 1) * (itemWidth + HorizontalSpacing), rowIndex * lineHeight, itemWidth, lineHeight);
                        break;
                    // Horizontal orientation places items left to right, so rowIndex 1 with width
                    // 105 and spacing 10 lands at x = 115. Every item in the line gets the full
                    // lineHeight.
                    default:
                        // lineNumber starts at 1, so one is subtracted to place the first row at
                        // the top.
                        item.ArrangeRect = new Rect(rowIndex * (itemWidth + HorizontalSpacing), (lineNumber - 1) * (lineHeight + VerticalSpacing), itemWidth, lineHeight);
                        break;
                }
            }
        }
    }
}
