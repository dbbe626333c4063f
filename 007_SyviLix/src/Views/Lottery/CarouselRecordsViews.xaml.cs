using System.Windows.Controls;

namespace SyviLix.Views.Lottery
{
    public partial class CarouselRecordsViews : UserControl
    {
        public CarouselRecordsViews()
        {
            InitializeComponent();
        }
    }
}
