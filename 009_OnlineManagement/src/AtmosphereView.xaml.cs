using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// View of AtmosphereViewModel (the filter popup of an online resource tab).
    /// </summary>
    public partial class AtmosphereView : UserControl
    {
        public AtmosphereView()
        {
            InitializeComponent();
        }
    }
}
