using System.Windows.Controls;

namespace FirstPage.Views
{
    public partial class DeveloperPromotionView : UserControl
    {
        public DeveloperPromotionView()
        {
            InitializeComponent();
        }
    }
}
