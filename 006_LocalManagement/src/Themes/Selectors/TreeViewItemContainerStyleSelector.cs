/*
 * Chooses a tree view item's container style from the theme of the window that hosts it, using the
 * dark style only inside a SkinWindow in dark theme.
 */
using PelneZa;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Themes.Selectors
{
    public class TreeViewItemContainerStyleSelector : StyleSelector
    {
        /// <summary>
        /// 暗色样式
        /// </summary>
        public Style DarkStyle { get; set; }

        /// <summary>
        /// 亮色模板
        /// </summary>
        public Style BrightStyle { get; set; }
        public override Style SelectStyle(object item, DependencyObject container)
        {
            var window = container.GetVisualParent<Window>();            
            // If no Window is found, the null result fails the type test, and a plain Window also
            // fails it, so both cases fall back to BrightStyle.
            if (window is SkinWindow skinWindow && skinWindow.IsDarkTheme)
            {
                return DarkStyle;
            }
            return BrightStyle;
        }
    }
}
