using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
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
    }
}
