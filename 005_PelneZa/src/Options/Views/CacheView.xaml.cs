using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PelneZa.Options.Views
{
    public partial class CacheView : UserControl
    {
        /// <summary>
        /// The storyboard is never assigned here; the flag is set while the cache is being cleaned.
        /// </summary>
        Storyboard storyboard_CleanerAnimation;
        private bool _isStarted;

        public CacheView()
        {
            InitializeComponent();
        }

        private async void StartedCleaning_Click(object sender, RoutedEventArgs e)
        {
            if (_isStarted)
                return;
            _isStarted = true;
            storyboard_CleanerAnimation?.Begin();
            await System.Threading.Tasks.Task.Run(() => CoreUtil.TryRun(() => CoreUtil.ClearDir(KuCommonLibrary.AppDirectory.CacheDirectory)));
            storyboard_CleanerAnimation?.Stop();
            _isStarted = false;
        }

        private void Viewbox_MouseUp(object sender, RoutedEventArgs e)
        {

        }
    }
}
