/*
 * Code-behind for a WPF user control with no logic of its own; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Utils;

namespace LocalManagement.Views.V2.Root.RightMenu
{
    /// <summary>
    /// RightMenuView.xaml 的交互逻辑
    /// </summary>
    public partial class RightMenuView : UserControl
    {
        public RightMenuView()
        {
            // Without this call the control would show no content.
            InitializeComponent();
        }
    }
}
