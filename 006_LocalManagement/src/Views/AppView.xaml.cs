using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.ViewModels;
using LocalManagement.Views.MyAdd;

namespace LocalManagement.Views
{
    /// <summary>
    /// AppView.xaml 的交互逻辑
    /// </summary>
    public partial class AppView : UserControl
    {
        public AppView()
        {
            InitializeComponent();
            // The setup runs on Loaded rather than in the constructor, since DataContext is
            // usually assigned after construction.
            Loaded += AppViewLoaded;
        }

        private async void AppViewLoaded(object sender, RoutedEventArgs e)
        {
            // Waits one second, then polls every 50 ms until DataContext is an AppViewModel.
            await System.Threading.Tasks.Task.Delay(1000);
            var viewModel = DataContext as AppViewModel;
            while (viewModel == null)
            {
                await System.Threading.Tasks.Task.Delay(50);
                viewModel = DataContext as AppViewModel;
                // A DataContext of another type ends the handler without setup, while a null one
                // keeps the loop polling with no limit.
                if (viewModel == null && DataContext != null)
                {
                    return;
                }
            }

            // The filter view is built here and put into the FilterView content host;
            // Caliburn.Micro's ViewModelBinder.Bind then attaches viewModel.FilterViewModel to it.
            var filterView = new FilterView();
            filterView.DataContext = viewModel.FilterViewModel;
            FilterView.Content = filterView;
            Caliburn.Micro.ViewModelBinder.Bind(viewModel.FilterViewModel, filterView);

            // After another half second, a new ObreNiaHelper loads the image into LittleHelperGif.
            await System.Threading.Tasks.Task.Delay(500);
            await new Utils.ObreNiaHelper().LoadAdvertImage(LittleHelperGif);
        }

        /// <summary>
        /// The download panel's header: shows its list, a double click toggles its check box.
        /// </summary>
        private void OnlineClassify_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as AppViewModel)?.ClickOnlineClassify(e);
        }

        /// <summary>
        /// The local panel's header: shows its list, a double click toggles its check box.
        /// </summary>
        private void LocalClassify_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as AppViewModel)?.ClickLocalClassify(e);
        }

        private void LittleHelperGif_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each click creates its own ObreNiaHelper and passes it the mouse event.
            new Utils.ObreNiaHelper().ClickAdvertImage(e);
        }
    }
}
