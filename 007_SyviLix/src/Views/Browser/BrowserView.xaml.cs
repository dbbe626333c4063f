using PelneZa;
using System.Windows;
using System.Windows.Controls;

namespace SyviLix.Views.Browser
{
    /// <summary>
    /// BrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class BrowserView : UserControl
    {
        /// <summary>
        /// Hosts the model's browser control; the constructor only loads the XAML.
        /// </summary>
        public BrowserView()
        {
            InitializeComponent();
        }
    }
}
