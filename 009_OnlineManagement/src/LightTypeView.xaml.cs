using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// View of LightTypeViewModel (the filter popup of an online resource tab).
    /// </summary>
    public partial class LightTypeView : UserControl
    {
        public LightTypeView()
        {
            InitializeComponent();
        }
    }
}
