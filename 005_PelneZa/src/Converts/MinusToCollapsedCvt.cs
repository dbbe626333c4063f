/*
 * Shows an element when its bound int is anything but -1 and collapses it at -1. ConvertBack
 * always returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PelneZa.Converts
{
    public class MinusToCollapsedCvt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed int is checked; a long or double -1, or any other type, returns null.
            if (value is int)
            {
                if ((int)value != -1)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
