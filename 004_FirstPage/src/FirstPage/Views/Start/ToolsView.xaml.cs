using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Input;
using FirstPage.ViewModels.Start;
namespace FirstPage.Views.Start
{
    /// <summary>
    /// ToolsView.xaml ç‚¹å
    /// </summary>
    public partial class ToolsView : UserControl
    {
        public ToolsView()
        {
            // Must run before using ToolsPages; the named button field stays null until this loads
            // the XAML.
            InitializeComponent();
        }

        /// <summary>
        /// A marketing block or shortcut tool goes to the model with its position in the list.
        /// </summary>
        private void MarketingItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            var item = ((FrameworkElement)sender).DataContext;
            (DataContext as ToolsViewModel)?.MarketingItemClick(item, e, MarketingBlockCollections.Items.IndexOf(item));
        }
    }
}
