using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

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

		}
		private void LeftBTn_MouseDown(object sender, MouseButtonEventArgs e)
		{

		}
		private void RightBtn_MouseDown(object sender, MouseButtonEventArgs e)
		{

		}
		/// <summary>
		/// Attached to every tag container through the ListBox item style.
		/// </summary>
		private void Tag_MouseDown(object sender, MouseEventArgs e)
		{

		}
		private void Box_OnTextChanged(object sender, TextChangedEventArgs e)
		{

		}
		private void Scroll_OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{

		}
		private void LbTagsSelectChange(object sender, SelectionChangedEventArgs e)
		{

		}
		#endregion
	}
}
