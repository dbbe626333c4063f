using System.Windows.Controls;

namespace SyviLix.Views.Dialog
{
    public partial class Loading : UserControl
    {
        public Loading()
        {
            InitializeComponent();
        }
    }
}
