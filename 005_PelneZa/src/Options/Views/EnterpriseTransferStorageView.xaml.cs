using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// EnterpriseTransferStorageView.xaml 的交互逻辑
    /// </summary>
    public partial class EnterpriseTransferStorageView : UserControl
    {
        public EnterpriseTransferStorageView()
        {
            // Builds the four buttons, which Caliburn.Micro wires by name to view-model actions.
            InitializeComponent();
        }
    }
}
