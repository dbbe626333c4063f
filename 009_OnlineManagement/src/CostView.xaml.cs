using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// View of CostViewModel (the filter popup of an online resource tab).
    /// </summary>
    public partial class CostView : UserControl
    {
        public CostView()
        {
            InitializeComponent();
        }
    }
}
