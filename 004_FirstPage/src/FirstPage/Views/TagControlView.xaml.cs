using System.Windows.Controls;

namespace FirstPage.Views
{
    /// <summary>
    /// The tag dialog of a resource's download panel: its tags, each with a remove button.
    /// </summary>
    public partial class TagControlView : UserControl
    {
        public TagControlView()
        {
            InitializeComponent();
        }
    }
}
