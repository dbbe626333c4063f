/*
 * One-way WPF value converter that returns true when the bound value equals the converter
 * parameter after both are turned into integers, otherwise false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace OnlineManagement.Convert
{
    /// <summary>
    /// 数学相等bool类型
    /// </summary>
    public class MathEqualBoolCvt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tValue = PelneZa.ObjectExtensions.ToInt32(value);
            var tParameter = PelneZa.ObjectExtensions.ToInt32(parameter);
            if (tValue == tParameter)
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Back-conversion is refused, so two-way bindings throw here.
            throw new NotSupportedException();
        }
    }
}
