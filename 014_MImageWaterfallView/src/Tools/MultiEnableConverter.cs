/*
 * Multi-value converter that packs up to four bound values into one four-element array: two flags
 * parsed from the text of the first two values, then the third and fourth values when they are
 * Type instances. With no values it returns false, true, null, null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MImageWaterfallView.Tools
{
    public class MultiEnableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 0)
                return new object[] { false, true, null, null };
            bool enable = false;
            bool isEnable = true;
            Type type = null;
            Type type2 = null;
            // A null value or text that bool.TryParse rejects, such as "yes", leaves enable false;
            // an unparsable second value likewise leaves isEnable true.
            if (bool.TryParse(values[0]?.ToString(), out bool b))
                enable = b;
            if (values.Length > 1 && bool.TryParse(values[1]?.ToString(), out bool bb))
                isEnable = bb;
            if (values.Length > 2)
            {
                if (values[2] is Type first)
                    type = first;
            }
            if (values.Length > 3)
            {
                if (values[3] is Type second)
                    type2 = second;
            }
            return new object[] { enable, isEnable, type, type2 };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
