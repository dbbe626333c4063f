using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// Content of the search box's popup in OnlineResView: the search suggestions.
    /// </summary>
    public partial class OnlineResView_Popup : UserControl
    {
        public OnlineResView_Popup()
        {
            InitializeComponent();
        }
    }
}
