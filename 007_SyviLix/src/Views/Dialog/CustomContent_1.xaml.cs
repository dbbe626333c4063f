using System.Windows.Controls;

namespace SyviLix.Views.Dialog
{
    public partial class CustomContent_1 : UserControl
    {
        public CustomContent_1()
        {
            InitializeComponent();
        }
    }
}
