using System.Windows.Controls;

namespace SyviLix.Views.Lottery
{
    public partial class CarouselRegulationViews : UserControl
    {
        public CarouselRegulationViews()
        {
            InitializeComponent();
        }
    }
}
