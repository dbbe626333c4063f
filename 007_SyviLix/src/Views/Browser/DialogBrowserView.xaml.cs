/*
 * Code-behind whose constructor only loads the view's XAML layout; it holds no further logic.
 */
using PelneZa;
using System.Windows;
using System.Windows.Controls;

namespace SyviLix.Views.Browser
{
    /// <summary>
    /// DialogBrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class DialogBrowserView : UserControl
    {
        public DialogBrowserView()
        {
            InitializeComponent();
        }
    }
}
