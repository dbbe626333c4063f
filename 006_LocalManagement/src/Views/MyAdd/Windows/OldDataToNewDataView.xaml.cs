/*
 * Code-behind with no logic of its own: constructing the control loads its XAML markup and nothing
 * else.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Windows
{
	/// <summary>
	/// OldDataToNewDataView.xaml 的交互逻辑
	/// </summary>
	public partial class OldDataToNewDataView : UserControl
	{
		public OldDataToNewDataView()
		{
			InitializeComponent();
		}
	}
}
