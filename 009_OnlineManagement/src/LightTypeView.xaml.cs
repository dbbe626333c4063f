using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// View of LightTypeViewModel (the filter popup of an online resource tab).
    /// </summary>
    public partial class LightTypeView : UserControl
    {
        public LightTypeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An entry ticked or unticked in the popup filters the list.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e) => (DataContext as LightTypeViewModel)?.SelectStyleType((PelneZa.Models.LightStyleResult)((FrameworkElement)sender).DataContext);
    }
}
