/*
 * Picks a style for each list item: an item that is a ThingInfo whose IsOnline is true gets
 * OnlineStyle, and every other item gets LocalStyle.
 */
using LocalManagement.Models;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Themes.Selectors
{
    public class ImageListBoxItemStyleSelector : StyleSelector
    {
        private Style _OnlineStyle;

        public Style OnlineStyle
        {
            get { return _OnlineStyle; }
            set { _OnlineStyle = value; }
        }


        private Style _LocalStyle;

        public Style LocalStyle
        {
            get { return _LocalStyle; }
            set { _LocalStyle = value; }
        }


        public override Style SelectStyle(object item, DependencyObject container)
        {
            ThingInfo _ThingInfoModel = item as ThingInfo;
            // The "as" cast yields null for a null item or for any other type, so those items fall
            // through to LocalStyle.
            if (_ThingInfoModel != null && _ThingInfoModel.IsOnline == true)
            {
                return OnlineStyle;
            }
            else
            {
                // This returns null if LocalStyle was never assigned.
                return LocalStyle;
            }
        }
    }
}
