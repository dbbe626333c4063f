using System.Windows.Media;

namespace PelneZa.Helpers
{
    public static class ColorConverterHelper
    {
        /// <summary>
        /// "#RRGGBB"/"#AARRGGBB" 转成颜色；空值为透明
        /// </summary>
        public static Color HexToColor(string hex)
        {
            if (string.IsNullOrEmpty(hex))
                return Colors.Transparent;
            return (Color)ColorConverter.ConvertFromString(hex);
        }
    }
}
