/*
 * WPF user control code-behind with no logic; InitializeComponent loads everything from the paired
 * markup.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter;

/// <summary>
/// OftenUseFilterView.xaml 的交互逻辑
/// </summary>
public partial class OftenUseFilterView : UserControl
{
	public OftenUseFilterView()
	{
		InitializeComponent();
	}
}
