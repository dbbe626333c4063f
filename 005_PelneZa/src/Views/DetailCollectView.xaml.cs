/*
 * Forwards user actions in this control (opening a resource, adding, searching and picking tags)
 * to the CollectViewModel set as its DataContext. Each forwarding call uses a null-conditional
 * cast, so it does nothing when the DataContext is null or another type. Two handlers work on the
 * view alone: one shows a divider once the list is scrolled, and the other copies list selection
 * into each ResDto's IsSelect flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using PelneZa.Models;
using PelneZa.ViewModels;

namespace PelneZa.Views
{
    /// <summary>
    /// Interaction logic for DetailCollectView.xaml
    /// </summary>
    public partial class DetailCollectView : UserControl
    {
        public DetailCollectView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The clicked element's own DataContext is the item it renders; if that is not a ResDto,
        /// null is passed on.
        /// </summary>
        private void Button_MouseUp(object sender, MouseButtonEventArgs e)
        {
            (DataContext as CollectViewModel)?.OpenRes((sender as FrameworkElement)?.DataContext as ResDto);
        }

        private void Button_MouseUp_1(object sender, MouseButtonEventArgs e)
        {
            (DataContext as CollectViewModel)?.AddNewTag(box.Text);
        }
        /// <summary>
        /// A picked tag takes the detail's resource and then shows what it holds.
        /// </summary>
        private void Tags_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly added item is used, and only if it is a TagInfo; the call's
            // result is discarded with _ =.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is TagInfo tag)
                _ = (DataContext as CollectViewModel)?.SelectTag(tag);
        }
        private void lines_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Searches on every text change, each time with the box's full current text.
        /// </summary>
        private void Box_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as CollectViewModel)?.SearchTag(box.Text);
        }

        private void GenericList_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Offsets below 1 count as the top, so the divider stays hidden at a fractional offset
            // such as 0.5.
            if (e.VerticalOffset < 1)
            {
                lineBor.Visibility = Visibility.Collapsed;
            }
            else
            {
                lineBor.Visibility = Visibility.Visible;
            }
        }


        private void Njk_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Removed items are cleared before added ones are set, so an item that appears in both
            // lists ends up selected.
            foreach (var res in e.RemovedItems.OfType<ResDto>())
            {
                res.IsSelect = false;
            }
            foreach (var res in e.AddedItems.OfType<ResDto>())
            {
                res.IsSelect = true;
            }
        }
    }
}
