/*
 * Picks the list box item style per item, giving ThingInfo items marked online the online style
 * and every other item the local style.
 */
using LocalManagement.Models;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Themes.Selectors
{
    public class MyAddListBoxItemStyleSelector : StyleSelector
    {
        /// <summary>
        /// 资源服务器样式
        /// </summary>
        public Style OnlineStyle { get; set; }

        /// <summary>
        /// 本地样式
        /// </summary>
        public Style LocalStyle { get; set; }
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Items that are not ThingInfo, including null, fail the pattern test and get
            // LocalStyle.
            if (item is ThingInfo thingInfo && thingInfo.IsOnline)
            {
                return OnlineStyle;
            }
            return LocalStyle;
        }
    }
}
