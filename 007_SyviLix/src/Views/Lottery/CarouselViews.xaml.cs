using System.Windows.Controls;

namespace SyviLix.Views.Lottery
{
    public partial class CarouselViews : UserControl
    {
        public CarouselViews()
        {
            InitializeComponent();
        }
    }
}
