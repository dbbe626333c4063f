/*
 * User control whose constructor only calls InitializeComponent, so all of its content comes from
 * XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent;

/// <summary>
/// NoDataTipView.xaml 的交互逻辑
/// </summary>
public partial class NoDataTipView : UserControl
{
	public NoDataTipView()
	{
		InitializeComponent();
	}
}
