/*
 * A binding converter that returns its input unchanged in both directions, ignoring target type,
 * parameter and culture.
 */
using System;
using System.Windows.Data;


namespace Converters
{
    class PassThroughConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
