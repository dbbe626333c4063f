/*
 * Code-behind for a user control that shows items and forwards a clicked item's ResDto to
 * OpenDetail on the control's ImagePanelViewModel. Scrolling calls Hide on the context menu.
 */
using Caliburn.Micro;
using PelneZa.Models;
using PelneZa.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views
{
    /// <summary>
    /// ImagePanelView.xaml 的交互逻辑
    /// </summary>
    public partial class ImagePanelView : UserControl
    {
        public ImagePanelView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// If the control's DataContext is not an ImagePanelViewModel, Item_Click does nothing, but
        /// the sender's own DataContext is always cast directly to ResDto.
        /// </summary>
        private void UserControl_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            this.contextMenu.Hide();
        }

        /// <summary>
        /// A clicked item opens its detail.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ImagePanelViewModel)?.OpenDetail((ResDto)((FrameworkElement)sender).DataContext);
        }
    }
}
