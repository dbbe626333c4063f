/*
 * When the window loads, asks its view model to load the script object, provided the DataContext
 * is an InspirationBindZhuoHuQqViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using LocalManagement.ViewModels.MyAdd.Inspiration.Windows;

namespace LocalManagement.Views.MyAdd.Inspiration.Windows
{
    public partial class InspirationBindZhuoHuQqView
    {
        public InspirationBindZhuoHuQqView()
        {
            InitializeComponent();
        }

        private void InspirationBindZhuoHuQqView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Any other DataContext, including null, leaves the window without loading anything.
            if (!(DataContext is InspirationBindZhuoHuQqViewModel viewModel))
            {
                return;
            }

            viewModel.LoadScriptObj();
        }
    }
}
