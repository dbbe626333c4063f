using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PelneZa.Options.Views
{
    public partial class CacheView : UserControl
    {
        /// <summary>
        /// The storyboard and flag are never assigned here, and both click handlers do nothing.
        /// </summary>
        Storyboard storyboard_CleanerAnimation;
        private bool _isStarted;

        public CacheView()
        {
            InitializeComponent();
        }

        private void StartedCleaning_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Viewbox_MouseUp(object sender, RoutedEventArgs e)
        {

        }
    }
}
