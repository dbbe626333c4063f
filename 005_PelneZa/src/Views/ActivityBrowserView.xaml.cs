/*
 * Code-behind for the activity browser view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace PelneZa.Views
{
	/// <summary>
	/// ActivityBrowserView.xaml 的交互逻辑
	/// </summary>
	public partial class ActivityBrowserView : UserControl
	{
		public ActivityBrowserView()
		{
			InitializeComponent();
		}
	}
}
