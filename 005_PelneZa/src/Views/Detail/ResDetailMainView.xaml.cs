/*
 * Code-behind that sets the closing callback for the Items control and hands the host window's
 * KeyDown events to the ResDetailMainViewModel once the control is loaded.
 */
using PelneZa.Extensions;
using PelneZa.ViewModels;
using PelneZa.ViewModels.Detail;
using  System.Windows;
using  System.Windows.Controls;

namespace PelneZa.Views.Detail
{
    /// <summary>
    /// ResDetailMainView.xaml 的交互逻辑
    /// </summary>
    public partial class ResDetailMainView : UserControl
    {
        public ResDetailMainView()
        {
            InitializeComponent();
            Items.ClosingItemCallback = ItemsCloser.CloseThisItem;

            // On load the window's keys (Left/Right switch tabs) are handed to the view model.
            this.Loaded += new RoutedEventHandler(ResDetailMainView_Loaded);
        }

        private void ResDetailMainView_Loaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            if (window != null && DataContext is ResDetailMainViewModel model)
            {
                // Loaded can be raised more than once, so the handler is removed before it is
                // added to keep one subscription and avoid handling each key twice.
                window.KeyDown -= model.KeyDown;
                window.KeyDown += model.KeyDown;
            }
        }
    }
}
