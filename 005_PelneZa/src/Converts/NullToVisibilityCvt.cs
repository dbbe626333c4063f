/*
 * Shows an element when its bound value is non-null and collapses it when null. The value's type
 * and content are not checked, so an empty string still shows. ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PelneZa.Converts
{
    public class NullToVisibilityCvt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            var isNull = value == null ? true : false;
            if (isNull)
                return System.Windows.Visibility.Collapsed;
            else
                return System.Windows.Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
