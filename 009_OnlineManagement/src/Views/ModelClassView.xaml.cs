using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace OnlineManagement.Views
{
    /// <summary>
    /// ModelClassView.xaml 的交互逻辑
    /// </summary>
    public partial class ModelClassView
    {
        public ModelClassView()
        {
            InitializeComponent();
            // Handler is attached after InitializeComponent and runs each time the control is
            // loaded.
            Loaded += UserControlLoaded;
        }

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Handler has no body, so leaving the border changes nothing.
        /// </summary>
        private void Border_OnMouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// A category clicked in the tree is chosen (the model's SelectItem2), which filters the list.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e) => (DataContext as ViewModels.ModelClassViewModel)?.MouseMove((PelneZa.ChildListItem)((FrameworkElement)sender).DataContext, 2);
    }
}
