/*
 * WPF user control whose code-behind only builds the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter;

/// <summary>
/// CollectFilterView.xaml 的交互逻辑
/// </summary>
public partial class CollectFilterView : UserControl
{
	public CollectFilterView()
	{
		InitializeComponent();
	}
}
