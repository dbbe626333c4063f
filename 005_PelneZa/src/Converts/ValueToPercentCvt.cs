/*
 * Returns a visibility, not a percentage, from exactly two bound numbers: Visible unless either
 * one equals -1. Any other value count collapses the element, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PelneZa.Converts
{
    public class ValueToPercentCvt : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return Visibility.Collapsed;
            }

            var val1 = values[0].ToDouble();
            var val2 = values[1].ToDouble();
            // The comparison is exact, so -1 hides the element while a nearby value such as -1.5
            // still shows it.
            if (val1 == -1 || val2 == -1)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

}
