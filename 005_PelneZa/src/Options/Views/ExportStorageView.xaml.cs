/*
 * Code-behind holding no logic of its own; the control's content and behaviour come entirely from
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// ExportStorageView.xaml 的交互逻辑
    /// </summary>
    public partial class ExportStorageView : UserControl
    {
        public ExportStorageView()
        {
            InitializeComponent();
        }
    }
}
