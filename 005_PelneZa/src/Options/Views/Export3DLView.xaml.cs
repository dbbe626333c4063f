using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// Export3DLView.xaml 的交互逻辑
    /// </summary>
    public partial class Export3DLView : UserControl
    {
        public Export3DLView()
        {
            // Creates the list and path box that are bound by their x:Name values, and the progress bar.
            InitializeComponent();
        }
    }
}
