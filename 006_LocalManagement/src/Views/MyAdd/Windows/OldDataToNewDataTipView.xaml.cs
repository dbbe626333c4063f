/*
 * WPF user control code-behind; the constructor only builds the layout declared in the paired XAML
 * file.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Windows
{
	/// <summary>
	/// OldDataToNewDataTipView.xaml 的交互逻辑
	/// </summary>
	public partial class OldDataToNewDataTipView : UserControl
	{
		public OldDataToNewDataTipView()
		{
			InitializeComponent();
		}
	}
}
