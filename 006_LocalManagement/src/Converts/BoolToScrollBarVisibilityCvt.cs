/*
 * Turns a bool into a scroll bar setting for one-way bindings: true hides the bar, false gives
 * Auto. A null or non-bool value makes the unboxing cast throw, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace LocalManagement.Converts
{
    public class BoolToScrollBarVisibilityCvt : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                return ScrollBarVisibility.Hidden;
            }
            return ScrollBarVisibility.Auto;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
