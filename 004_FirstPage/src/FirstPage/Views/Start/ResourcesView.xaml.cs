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
    /// ResourcesView.xaml ç‚¹å
    /// </summary>
    public partial class ResourcesView : UserControl
    {
        public ResourcesView()
        {
            // Loads the XAML layout: the host of the home page list (HomePageVM).
            InitializeComponent();
        }
    }
}
