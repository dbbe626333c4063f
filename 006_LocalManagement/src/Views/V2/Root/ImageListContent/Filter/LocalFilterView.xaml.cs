/*
 * Code-behind for a WPF user control; the constructor just loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter;

/// <summary>
/// LocalFilterView.xaml 的交互逻辑
/// </summary>
public partial class LocalFilterView : UserControl
{
	public LocalFilterView()
	{
		InitializeComponent();
	}
}
