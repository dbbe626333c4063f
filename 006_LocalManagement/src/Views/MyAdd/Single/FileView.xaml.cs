using System;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Single
{
	/// <summary>
	/// FileView.xaml 的交互逻辑
	/// </summary>
	public partial class FileView : UserControl
	{
		public FileView()
		{
			// The XAML holds only an empty grid, so nothing is named here.
			InitializeComponent();
		}
	}
}
