/*
 * A WPF binding converter whose Convert and ConvertBack ignore every argument and return null, so
 * a value passed through it in either direction reaches the other side as null; it keeps no state.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace PelneZa.Converts
{
    public class ArcSizeConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ArcSizeConverter()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
