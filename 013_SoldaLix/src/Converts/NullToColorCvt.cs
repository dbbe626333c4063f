/*
 * Picks one of two brushes for a binding: the first application merged dictionary that has the key
 * "Broadcast_Bg" supplies both "Broadcast_Bg" and "Broadcast_Bg1". A value whose text is null or
 * empty maps to "Broadcast_Bg1", and any other value maps to "Broadcast_Bg".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace SoldaLix.Converts
{
    public class NullToColorCvt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ResourceDictionary d = null;
            // The search stops at the first matching dictionary, and the second brush key is read
            // from that same dictionary.
            foreach (var item in Application.Current.Resources.MergedDictionaries)
            {
                if (item.Keys.OfType<string>().Contains("Broadcast_Bg"))
                {
                    d = item;
                    break;
                }
            }
            SolidColorBrush res;
            SolidColorBrush Broadcast_Bg = d["Broadcast_Bg"] as SolidColorBrush;
            SolidColorBrush Broadcast_Bg1 = d["Broadcast_Bg1"] as SolidColorBrush;
            string text = value == null ? null : value.ToString();
            if (string.IsNullOrEmpty(text))
            {
                res = Broadcast_Bg1;
            }
            else
            {
                res = Broadcast_Bg;
            }
            // Any non-null parameter, whatever its value, swaps the choice: value "abc" normally
            // gives Broadcast_Bg, but with a parameter it gives Broadcast_Bg1.
            if (parameter != null)
            {
                res = res == Broadcast_Bg1 ? Broadcast_Bg : Broadcast_Bg1;
            }
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
