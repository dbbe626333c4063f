/*
 * Lays out an ItemsControl's item containers in rows, and picks each row's height so that the
 * row's items, sized by their aspect ratios, fill the panel's width. MeasureOverride realizes
 * every item's container through RealizeChild. It then groups items into rows by comparing their
 * expected widths with the available width, and stores each child's rectangle in ChildDictionary.
 * ArrangeOverride only places children at those stored rectangles, so it needs a measure pass to
 * have run first.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MImageWaterfallView.Tools
{
    public class MlWrapPanel : VirtualizingPanel
    {
        #region Dependency properties
        /// <summary>
        /// Backs ExpectedHeight, the target row height used to estimate how many items fit in a
        /// row. It defaults to 250.
        /// </summary>
        public static readonly DependencyProperty ExpectedWidthProperty =
            DependencyProperty.Register("ExpectedWidth", typeof(double), typeof(MlWrapPanel), new PropertyMetadata(250d));

        public static readonly DependencyProperty PaddingHeightProperty =
            DependencyProperty.Register(nameof(PaddingHeight), typeof(double), typeof(MlWrapPanel), new PropertyMetadata(0d));

        public static readonly DependencyProperty PaddingWidthProperty =
            DependencyProperty.Register(nameof(PaddingWidth), typeof(double), typeof(MlWrapPanel), new PropertyMetadata(0d));

        // Attached property
        public static readonly DependencyProperty AspectRatioProperty =
            DependencyProperty.RegisterAttached("AspectRatio", typeof(double), typeof(MlWrapPanel), new PropertyMetadata(1d));
        #endregion

        /// <summary>
        /// This is the target row height before the row is stretched, even though it is stored in
        /// the "ExpectedWidth" dependency property.
        /// </summary>
        public double ExpectedHeight
        {
            get => (double)GetValue(ExpectedWidthProperty);
            set => SetValue(ExpectedWidthProperty, value);
        }

        public double PaddingHeight
        {
            get => (double)GetValue(PaddingHeightProperty);
            set => SetValue(PaddingHeightProperty, value);
        }

        public double PaddingWidth
        {
            get => (double)GetValue(PaddingWidthProperty);
            set => SetValue(PaddingWidthProperty, value);
        }

        /// <summary>
        /// MeasureOverride reads this from the generated container, not the data item, so the value
        /// must be set on the container. A container with no value set counts as 1 (square).
        /// </summary>
        public static double GetAspectRatio(DependencyObject obj)
        {
            return (double)obj.GetValue(AspectRatioProperty);
        }

        public static void SetAspectRatio(DependencyObject obj, double value)
        {
            obj.SetValue(AspectRatioProperty, value);
        }

        /// <summary>
        /// Holds the rectangle for each realized child. It is rebuilt on every measure pass and
        /// read by ArrangeOverride.
        /// </summary>
        private Dictionary<UIElement, Rect> ChildDictionary;

        public MlWrapPanel()
        {
            ChildDictionary = new Dictionary<UIElement, Rect>();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            IItemContainerGenerator gen = this.ItemContainerGenerator;

            int itemCount = ItemsControl.GetItemsOwner(this).Items.Count;

            // An unbounded available width falls back to the panel's current ActualWidth.
            double maxDesiredWidth = double.IsInfinity(availableSize.Width) ? ActualWidth : availableSize.Width;

            double totalHeight = 0d;

            ChildDictionary.Clear();

            double yPosition = 0;

            int i = 0;
            while (i < itemCount)
            {
                double cumulativeWidth = 0d;

                // If no item overflows the width, the row runs to the last item, so the final row
                // is also stretched to the full width.
                int lastIndexInRow = itemCount - 1;

                double totalAspectRatioForRow = 0d;

                for (int j = i; j < itemCount; j++)
                {
                    // The loop realizes each item's container as it reads it, so every item has
                    // a container in Children at the same index.
                    double aspectRatio = GetAspectRatio(RealizeChild(gen, j));

                    double expectedChildWidth = aspectRatio * ExpectedHeight + PaddingWidth;

                    cumulativeWidth += expectedChildWidth;

                    totalAspectRatioForRow += aspectRatio;

                    // An exact fit ends the row with item j included and needs no adjustment.
                    if (cumulativeWidth == maxDesiredWidth)
                    {
                        lastIndexInRow = j;
                        break;
                    }

                    if (cumulativeWidth > maxDesiredWidth)
                    {
                        // difference1 is how far the row overshoots with item j, and difference2
                        // is how far it falls short without it. Example: width 1000,
                        // ExpectedHeight 250, no padding, every ratio 1.5: the cumulative widths
                        // are 375, 750, 1125, so difference1 is 125 and difference2 is 250.
                        double difference1 = cumulativeWidth - maxDesiredWidth;
                        double difference2 = expectedChildWidth - cumulativeWidth + maxDesiredWidth;
                        // Here 125 < 250, so the row ends at j-1 with a ratio sum of 3.0. The j >
                        // i check keeps a lone item that is too wide on its own row instead of
                        // leaving the row empty.
                        if (difference1 < difference2 && j > i)
                        {
                            lastIndexInRow = j - 1;
                            totalAspectRatioForRow -= aspectRatio;
                        }
                        else
                        {
                            lastIndexInRow = j;
                        }
                        break;
                    }
                }

                // This is the row height that makes the row's ratios add up to the width: 1000 /
                // 3.0 ≈ 333.3, which gives each 1.5 item a width of 500. PaddingWidth and
                // PaddingHeight are added on top for each item.
                double columnWidth = maxDesiredWidth / totalAspectRatioForRow;

                double xPosition = 0;

                for (; i <= lastIndexInRow; i++)
                {
                    UIElement childElement = this.Children[i];

                    double childWidth = GetAspectRatio(childElement) * columnWidth + PaddingWidth;

                    double childHeight = columnWidth + PaddingHeight;

                    ChildDictionary[childElement] = new Rect(xPosition, yPosition, childWidth, childHeight);

                    xPosition += childWidth;

                    // Asks for the container at i again. RealizeChild has already produced it, so
                    // a child is inserted here only if the generator reports a newly realized
                    // container.
                    GeneratorPosition position = gen.GeneratorPositionFromIndex(i);

                    using (gen.StartAt(position, GeneratorDirection.Forward, true))
                    {
                        bool newlyRealized;
                        UIElement child = (UIElement)gen.GenerateNext(out newlyRealized);
                        if (newlyRealized)
                        {
                            InsertInternalChild(i, child);
                            gen.PrepareItemContainer(child);
                        }
                    }
                }

                double heightOfRow = columnWidth + PaddingHeight;

                totalHeight += heightOfRow;

                yPosition += heightOfRow;
            }

            return new Size(maxDesiredWidth, totalHeight);
        }


        /// <summary>
        /// Realizes the container for one item index. When it is newly generated, the container is
        /// inserted into Children at that same index and prepared. Either way it is returned, so
        /// MeasureOverride can read its aspect ratio.
        /// </summary>
        private UIElement RealizeChild(IItemContainerGenerator gen, int index)
        {
            GeneratorPosition position = gen.GeneratorPositionFromIndex(index);
            using (gen.StartAt(position, GeneratorDirection.Forward, true))
            {
                bool newlyRealized;
                UIElement child = (UIElement)gen.GenerateNext(out newlyRealized);
                if (newlyRealized)
                {
                    InsertInternalChild(index, child);
                    gen.PrepareItemContainer(child);
                }
                return child;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {

            foreach(UIElement child in Children)
            {
                // Indexing throws KeyNotFoundException for any child missing from ChildDictionary,
                // so every child must have been placed during the last measure pass.
                child.Arrange(ChildDictionary[child]);
            }

            return finalSize;
        }


    }
}
