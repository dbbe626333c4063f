/*
 * User control whose constructor only calls InitializeComponent, building the controls its XAML
 * markup declares.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Windows
{
	/// <summary>
	/// SelectItemView.xaml 的交互逻辑
	/// </summary>
	public partial class SelectItemView : UserControl
	{
		public SelectItemView()
		{
			InitializeComponent();
		}
	}
}
