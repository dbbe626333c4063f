/*
 * Binds an image file path to a picture: Convert casts the bound value to string and loads it
 * through LocalMaterialAction.GetLocalImage with the fixed argument 80. ConvertBack returns null,
 * so the conversion runs one way only.
 */
using System;
using System.Windows.Data;

namespace Panorama
{
    /// <summary>
    /// 文件路径转位图源转换器
    /// </summary>
    public class PathToBitmapSourceConverter : IValueConverter
    {
        /// <summary>
        /// 按缩放比转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return LocalMaterialAction.GetLocalImage(((string)value),80);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        
    }
}
