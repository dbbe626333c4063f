/*
 * Subtracts a fixed 30 from a bound double, so 200 becomes 170. Values of any other type pass
 * through unchanged, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PelneZa.Converts
{
    public class SubtractCvt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {


            if (value is double dvalue)
            {
                return (dvalue - 30);
            }
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
