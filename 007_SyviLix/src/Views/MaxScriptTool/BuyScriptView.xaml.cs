/*
 * Code-behind with no logic of its own: the constructor only loads the layout declared in the
 * matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using KuWebHelper;
using PelneZa;
using PelneZa.Utils;

namespace SyviLix.Views.MaxScriptTool
{
    /// <summary>
    /// BuyScriptView.xaml 的交互逻辑
    /// </summary>
    public partial class BuyScriptView : UserControl
    {
        public BuyScriptView()
        {
            InitializeComponent();
        }
    }
}
