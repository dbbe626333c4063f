/*
 * Code-behind for a settings user control that only loads its XAML content through
 * InitializeComponent.
 */
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views.Setting
{
    /// <summary>
    /// Basic.xaml 的交互逻辑
    /// </summary>
    public partial class BasicSettingView : UserControl
    {
        public BasicSettingView()
        {
            InitializeComponent();
        }
    }
}
