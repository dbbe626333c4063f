/*
 * Lays out child items in rows whose height is stretched so each row's items fill the available
 * width, with each item's width proportional to its ImageScale. MeasureOverride and
 * ArrangeOverride run the same row-breaking arithmetic over the items. Measure sizes each row's
 * children and sums the row heights, while arrange places the children at the accumulated top
 * offset. Both use the panel's own ActualWidth as the base row height.
 */
using PelneZa.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Controls {
public class LocalAutoPanel : WrapPanel{
    public static readonly DependencyProperty HorizontalSpacingProperty = DependencyProperty.Register(nameof(HorizontalSpacing), typeof(double), typeof(LocalAutoPanel), new FrameworkPropertyMetadata(0d));
    public static readonly DependencyProperty VerticalSpacingProperty = DependencyProperty.Register(nameof(VerticalSpacing), typeof(double), typeof(LocalAutoPanel), new FrameworkPropertyMetadata(0d));
    public double HorizontalSpacing {
        get => (double)GetValue(HorizontalSpacingProperty);
        set => SetValue(HorizontalSpacingProperty, value);
    }
    public double VerticalSpacing {
        get => (double)GetValue(VerticalSpacingProperty);
        set => SetValue(VerticalSpacingProperty, value);
    }
    /// <summary>
    /// Only children implementing IAutoPanelItem are enumerated, and the sequence is re-filtered on
    /// each access.
    /// </summary>
    public IEnumerable<IAutoPanelItem> ItemSource =>
        InternalChildren?.OfType<IAutoPanelItem>();
    protected override Size MeasureOverride(Size constraint) {
        var availableSize = new Size(constraint.Width, constraint.Height);
        var childWidht = ActualWidth;
        double x = 0, maxHeight = 0, lineWidth = 0;
        int startIndex = 0;
        for(int i = 0; i < ItemSource?.Count(); i++) {
            // This is the item's width at base height; the +1 keeps neighbouring items from
            // touching.
            var dockWidth = childWidht * ItemSource.ElementAt(i).ImageScale + 1;
            if (x + dockWidth + HorizontalSpacing > availableSize.Width) {
                // x minus lineWidth is the spacing used so far, so this scales the base height
                // until the row's items fill the width left. With width 600, base 200, zero
                // spacing and two scale-1 items (402 wide), a third overflows and y is
                // 600/402*200, about 298.5.
                var y = (availableSize.Width - (x - lineWidth)) / lineWidth * childWidht;
                // A row is closed only if its stretched height is at most 325; otherwise the item
                // joins the row and a later item must close it. On an empty row lineWidth is 0, so
                // y is infinite and the row stays open.
                if (!(y > 325)) {
                    LayoutGridIfy(startIndex, i, y, availableSize.Width);
                    // Each row adds 22 beyond its stretched height, and measure and arrange both
                    // use this extra.
                    maxHeight += y + VerticalSpacing + 22;
                    lineWidth = 0;
                    startIndex = i;
                    x = 0;
                }
            }
            lineWidth += dockWidth;
            x = x + dockWidth + HorizontalSpacing;
        }
        // The last row is not stretched; it keeps the base height.
        if (lineWidth > 0) {
            LayoutGridIfy(startIndex, ItemSource.Count(), childWidht, availableSize.Width);
            maxHeight += childWidht + VerticalSpacing + 22;
        }
        // Returning width 0 lets the parent decide the width; only the summed height is requested.
        return new Size(0, maxHeight);
    }
    private void LayoutGridIfy(int start, int end, double height, double width) {
        var childern = InternalChildren;
        for(int i = start; i < end; ++i) {
            var item = childern[i];
            if (item is null)
                continue;
            var size = new Size(width, height + 22);
            item.Measure(size);
        }
    }
    protected override Size ArrangeOverride(Size finalSize) {
        Size size = new Size(finalSize.Width, finalSize.Height);
        double x = 0, maxHeight = 0, lineWidth = 0;
        int startIndex = 0;
        for (int i = 0; i < ItemSource?.Count(); i++) {
            var item = ItemSource.ElementAt(i);
            var dockWidth = ActualWidth * item.ImageScale + 1;
            if (x + dockWidth + HorizontalSpacing > size.Width) {
                // The row-breaking arithmetic must match MeasureOverride, or items would be
                // arranged in rows that were measured differently.
                var y = (size.Width - (x - lineWidth)) / lineWidth * ActualWidth;
                if (!(y > 325)) {
                    Arrange(startIndex, i, y, maxHeight);
                    maxHeight += y + VerticalSpacing + 22;
                    lineWidth = 0;
                    startIndex = i;
                    x = 0;
                }
            }
            lineWidth += dockWidth;
            x = x + dockWidth + HorizontalSpacing;
        }
        if (lineWidth > 0)
            Arrange(startIndex, ItemSource.Count(), ActualWidth, maxHeight);
        return finalSize;
    }

    /// <summary>
    /// Children are placed left to right, each as wide as its scale times the row height plus one.
    /// </summary>
    private void Arrange(int start, int end, double height, double top) {
        double x = 0;
        var childern = InternalChildren;
        for (int i = start; i < end; ++i) {
            var item = childern[i];
            if (item is null)
                continue;
            var width = height * ItemSource.ElementAt(i).ImageScale + 1;
            var size = new Rect(x, top, width, height + 22);
            item.Arrange(size);
            x += width + HorizontalSpacing;
        }
    }
}
}
