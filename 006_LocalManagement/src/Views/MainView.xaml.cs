/*
 * Waits after loading until the DataContext holds a MainViewModel, then builds an AppView over its
 * AppViewModel and shows it in AppMainView. If some other non-null DataContext appears, it stops
 * without building a view.
 */
using LocalManagement.ViewModels;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
            this.Loaded += this.MainView_Loaded;
        }
        private async void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            // Yields once first, so a DataContext that is set just after Loaded fires is seen on
            // the first check.
            await Task.Delay(10);
            while (true)
            {
                if (this.DataContext is MainViewModel model)
                {
                    var view = new AppView();
                    view.DataContext = model.AppViewModel;
                    this.AppMainView.Content = view;
                    // Bound and attached the Caliburn.Micro way, so the named elements reach the model and
                    // its OnViewLoaded (StartInit) runs.
                    Caliburn.Micro.ViewModelBinder.Bind(model.AppViewModel, view);
                    break;
                }
                await Task.Delay(50).ConfigureAwait(true);
                // A null DataContext keeps polling every 50 ms with no limit. Only a value of
                // another type ends the loop early.
                if (this.DataContext != null && !(this.DataContext is MainViewModel))
                {
                    break;
                }
            }
        }
    }
}
