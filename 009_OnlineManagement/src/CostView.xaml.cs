using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// View of CostViewModel (the filter popup of an online resource tab).
    /// </summary>
    public partial class CostView : UserControl
    {
        public CostView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An entry ticked or unticked in the popup filters the list.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e) => (DataContext as CostViewModel)?.SelectCost((PelneZa.Models.ModelStyleResult)((FrameworkElement)sender).DataContext);
    }
}
