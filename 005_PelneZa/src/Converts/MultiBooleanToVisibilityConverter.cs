/*
 * Merges several bound values into one visibility. The parameter "Hidden" selects Hidden instead
 * of Collapsed as the hidden state, and ConvertBack throws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace PelneZa.Converts
{
    //多值
    public class MultiBooleanToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {


            var hiddenState = parameter != null && parameter.ToString() == "Hidden"
                ? Visibility.Hidden
                : Visibility.Collapsed;

            // OfType drops non-bool entries such as DependencyProperty.UnsetValue. All is true on
            // an empty sequence, so a set with no bools at all yields Visible.
            return values
                .OfType<bool>()
                .All(i => i == true) ? Visibility.Visible : hiddenState;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
