using System;
using System.Windows;

namespace PelneZa.Controls
{
    /// <summary>
    /// 面板排布用的数值辅助
    /// </summary>
    internal static class UIElementHelper
    {
        private const double Epsilon = 1e-6;

        public static bool DoubleVeryClose(double a, double b) => Math.Abs(a - b) < Epsilon;

        public static double DoubleValueMax(double a, double b) => Math.Max(a, b);

        public static double DoubleValueMin(double a, double b) => Math.Min(a, b);

        /// <summary>
        /// 把滚动偏移限制在 0 与（范围 − 视口）之间
        /// </summary>
        public static Point EnsureValidOffset(Size viewport, Size extent, Point offset)
        {
            var x = Math.Max(0, Math.Min(offset.X, extent.Width - viewport.Width));
            var y = Math.Max(0, Math.Min(offset.Y, extent.Height - viewport.Height));
            return new Point(double.IsNaN(x) ? 0 : x, double.IsNaN(y) ? 0 : y);
        }

        /// <summary>
        /// 元素尺寸：期望尺寸不超过给定的项尺寸（项尺寸未定时取期望尺寸）
        /// </summary>
        public static Size EnsureValidElementSize(Size desiredSize, Size itemSize)
        {
            var width = double.IsNaN(itemSize.Width) || double.IsInfinity(itemSize.Width) ? desiredSize.Width : Math.Min(desiredSize.Width, itemSize.Width);
            var height = double.IsNaN(itemSize.Height) || double.IsInfinity(itemSize.Height) ? desiredSize.Height : Math.Min(desiredSize.Height, itemSize.Height);
            return new Size(width, height);
        }
    }
}
