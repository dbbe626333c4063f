using System;

namespace CloudRenderWindows
{
    public static class DoubleExtensions
    {
        public static double Round(this double value, int digits)
        {
            return Math.Round(value, digits);
        }
    }
}
