/*
 * Code-behind for a user control that only loads its XAML layout and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views
{
    /// <summary>
    /// ChargeDownloadView.xaml 的交互逻辑
    /// </summary>
    public partial class ChargeDownloadView : UserControl
    {
        public ChargeDownloadView()
        {
            InitializeComponent();
        }
    }
}
