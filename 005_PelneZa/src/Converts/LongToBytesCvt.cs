/*
 * Turns a bound long byte count into a readable size string for WPF bindings. Convert passes longs
 * to DoFormatBytes, which picks a 1024-based unit from the _sizes table and rounds to one decimal.
 * Any other value, and every ConvertBack call, is returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PelneZa.Converts
{
   public class LongToBytesCvt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed long is formatted; an int or string byte count comes back unchanged.
            if (value is long)
            {
                var num = System.Convert.ToInt64(value);
                return DoFormatBytes(num);
            }
            return value;
        }

        static readonly string[] _sizes = { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
        private static string DoFormatBytes(long bytes, int decimals = 1)
        {
            // Zero is handled up front because Log(0) is negative infinity, which would give no
            // usable unit index.
            if (bytes == 0)
            {
                return "0B";
            }
            try
            {
                // magnitude is the absolute value, so the logarithm below always gets a positive
                // argument.
                var sign = bytes < 0 ? -1.0 : 1.0;
                var magnitude = sign * bytes;
                // Unit index is floor(log base 1024 of the magnitude), e.g. 1536 gives log ratio
                // about 1.06, so unit = 1 and "1.5 KB".
                var unit = (int)System.Math.Floor(System.Math.Log(magnitude) / System.Math.Log(1024.0));
                return $"{Math.Round(magnitude / Math.Pow(1024, unit), decimals)} {_sizes[unit]}";
            }
            catch (Exception)
            {

            }
            return "0B";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
