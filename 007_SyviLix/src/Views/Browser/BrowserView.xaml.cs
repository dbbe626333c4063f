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
        /// Empty grid host; browser content is supplied elsewhere, so the constructor only loads
        /// the XAML.
        /// </summary>
        public BrowserView()
        {
            InitializeComponent();
        }
    }
}
