/*
 * Caps a displayed count: when the bound value exceeds a threshold taken from the converter
 * parameter, the text is the threshold followed by 以上, otherwise the value itself. ConvertBack
 * converts to int only when the target type is int.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PelneZa.Converts
{
    public class MaxNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            {
                var realValue = value.ToInt32();
                int minvalue = 0;
                if (parameter is string minStr)
                {
                    // A parameter of "{min:99}" is stripped to "99", so a value of 150 shows
                    // "99以上". With no string parameter the threshold stays 0.
                    minvalue = minStr.Trim().Replace("{min:", "").Replace("}", "").ToInt32();

                }
                if (realValue > minvalue)
                {
                    return minvalue + "以上";
                }

                else
                    return realValue.ToString();



            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(int))
            {
                return System.Convert.ToInt32(value);
            }
            return null;
        }
    }
}
