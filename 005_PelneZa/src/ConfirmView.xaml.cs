/*
 * Code-behind for the confirm dialog view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace PelneZa
{
	/// <summary>
	/// ConfirmView.xaml 的交互逻辑
	/// </summary>
	public partial class ConfirmView : UserControl
	{
		public ConfirmView()
		{
			InitializeComponent();
		}
	}
}
