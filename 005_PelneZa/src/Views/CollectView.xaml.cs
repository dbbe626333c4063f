/*
 * Forwards the tag view's UI events to the CollectViewModel held in DataContext, covering adding,
 * searching, paging through and selecting tags. Each handler does nothing when DataContext is not
 * a CollectViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelneZa.ViewModels;

namespace PelneZa.Views
{
	/// <summary>
	/// CollectView.xaml 的交互逻辑
	/// </summary>
	public partial class CollectView : UserControl
	{
		public CollectView()
		{
			InitializeComponent();
		}
		#region   只作为事件中继符
		private void AddNewTag_Click(object sender, RoutedEventArgs e)
		{
			(DataContext as CollectViewModel)?.AddNewTag(box.Text);
		}
		private void LeftBTn_MouseDown(object sender, MouseButtonEventArgs e)
		{
			(DataContext as CollectViewModel)?.PreviousTag();
		}
		private void RightBtn_MouseDown(object sender, MouseButtonEventArgs e)
		{
			(DataContext as CollectViewModel)?.NextTag();
		}
		private void Tag_MouseDown(object sender, MouseEventArgs e)
		{
			if ((sender as FrameworkElement)?.DataContext is TagInfo tag)
			{
				// The result of SelectTag is discarded, so the click handler does not wait for the
				// selection to finish.
				_ = (DataContext as CollectViewModel)?.SelectTag(tag);
			}
		}
		private void Box_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			(DataContext as CollectViewModel)?.SearchTag(box.Text);
		}
		private void Scroll_OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// The divider is hidden while the list is less than one pixel from the top. The next
			// page loads only on a downward scroll that ends within one pixel of the bottom:
			// extent 1000, viewport 400 and offset 599.5 give 999.5 ≥ 999. When the extent grows
			// as items are added, VerticalChange is 0, so no further load is triggered.
			lineBor.Visibility = e.VerticalOffset < 1 ? Visibility.Collapsed : Visibility.Visible;
			// 滚到底时读取下一页
			if (e.VerticalChange > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight - 1)
			{
				(DataContext as CollectViewModel)?.LoadNextPage();
			}
		}
		private void LbTagsSelectChange(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems.Count > 0 && e.AddedItems[0] is TagInfo tag)
			{
				_ = (DataContext as CollectViewModel)?.SelectTag(tag);
			}
		}
		#endregion
	}
}
