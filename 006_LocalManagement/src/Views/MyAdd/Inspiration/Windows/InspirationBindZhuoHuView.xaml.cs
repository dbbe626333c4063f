/*
 * A user control that, once loaded, asks its view model to load its script object.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// InspirationBindZhuoHuView.xaml 的交互逻辑
    /// </summary>
    public partial class InspirationBindZhuoHuView : UserControl
    {
        public InspirationBindZhuoHuView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing loads when the DataContext is null or of another type; the pattern check
            // stops the call.
            if (this.DataContext is ViewModels.MyAdd.Inspiration.Windows.InspirationBindZhuoHuViewModel model)
                model.LoadScriptObj();
        }
    }
}
