/*
 * Builds an edition label from two bound values: a family name in values[0] and a build number in
 * values[1]. Each family has one or two build thresholds, checked from highest down, so the first
 * threshold the build reaches decides the label. Unknown families, builds below every threshold,
 * or any count other than two values give the unknown-version text.
 */
using Caliburn.Micro;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PelneZa.Converts
{
    public class RenderVersionToStrCvt : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return "源码软件版本未知";
            }

            var sVersion = values[0].ToString();
            var iversion = values[1].ToInt32();
            // For example, "SrcMod" with build 6000 fails the 6021 check, passes 5921 and gets the
            // standard label. A failed check breaks out to the fallback text at the end.
            switch (sVersion)
            {
                case "SrcMod":
                    if (iversion >= 6021)
                    {
                        return "源码软件版本十专版";
                    }
                    else if (iversion >= 5921)
                    {
                        return "源码软件版本十标准版";
                    }
                    break;
                case "MoZhe":
                    if (iversion >= 3001)
                    {
                        return "源码软件版本十墨者版";
                    }
                    break;
                case "SrcMod2018":
                    if (iversion >= 22111)
                    {
                        return "迅雷电商版";
                    }
                    else if (iversion >= 10121)
                    {
                       return "迅雷电商标准版";
                    }
                    break;
                default:
                    break;
            }

            return "源码软件版本未知";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
