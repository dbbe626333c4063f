/*
 * Markup-only WPF user control; the constructor just builds the element tree declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// ImportStorageView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportStorageView : UserControl
    {
        public ImportStorageView()
        {
            // Named elements from the markup are only assigned once this call has run.
            InitializeComponent();
        }
    }
}
