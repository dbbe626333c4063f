/*
 * Code-behind for a user control that only loads its XAML layout and adds no behaviour.
 */
using PelneZa.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views
{
    /// <summary>
    /// TagView.xaml 的交互逻辑
    /// </summary>
    public partial class TagView : UserControl
    {
        public TagView()
        {
            this.InitializeComponent();
        }
    }
}
