/*
 * Chooses the hierarchical data template for a tree view item from the hosting window's theme,
 * using the dark template only when that window is a SkinWindow whose IsDarkTheme is true.
 */
using PelneZa;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Themes.Selectors
{
    public class TreeViewItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// 暗色模板
        /// </summary>
        public HierarchicalDataTemplate DarkTemplate { get; set; }

        /// <summary>
        /// 亮色模板
        /// </summary>
        public HierarchicalDataTemplate BrightTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var window = container.GetVisualParent<Window>();
            // A null window or one that is not a SkinWindow fails the pattern test, so
            // BrightTemplate is the default.
            if (window is SkinWindow skinWindow&&skinWindow.IsDarkTheme)//暗黑模式
            {
                return DarkTemplate;
            }
            return BrightTemplate;
        }
    }
}
