/*
 * Code-behind for a user control that only loads its XAML-defined content through
 * InitializeComponent and has no handlers.
 */
using Caliburn.Micro;
using PelneZa.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views
{
    /// <summary>
    /// RightImageMenuView.xaml 的交互逻辑
    /// </summary>
    public partial class RightImageMenuView : UserControl
    {
        public RightImageMenuView()
        {
            InitializeComponent();
        }
    }
}
