/*
 * Maps a bound value to Visibility for WPF bindings: a null value collapses, a null parameter
 * shows, and otherwise the element is visible only when both string forms match. Converting back
 * is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LocalManagement.Converts
{
    /// <summary>
    /// 字符串是否相等的可视化
    /// </summary>
    public class StrEqualToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;

            if (parameter == null) return Visibility.Visible;

            // Compares ToString results, so an int 3 with parameter "3" yields Visible.
            return value.ToString() == parameter.ToString() ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
