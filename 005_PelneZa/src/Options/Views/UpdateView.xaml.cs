using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// UpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateView : UserControl
    {
        public UpdateView()
        {
            InitializeComponent();
        }
    }
}
