using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.Views.MyAdd.Single
{
	/// <summary>
	/// FileView.xaml 的交互逻辑
	/// </summary>
	public partial class FileView : UserControl
	{
		public FileView()
		{
			// Caliburn.Micro binds the file groups (Items) by name; each group takes its files here.
			InitializeComponent();
		}

		/// <summary>
		/// Files dropped on a group are added to it.
		/// </summary>
		private void FileGrid_OnDrop(object sender, DragEventArgs e)
		{
			((sender as FrameworkElement)?.DataContext as RendererInfo)?.FileGrid_OnDrop(sender, e);
		}

		/// <summary>
		/// A double click on a group opens the file dialog for it.
		/// </summary>
		private void Files_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount > 1)
				((sender as FrameworkElement)?.DataContext as RendererInfo)?.Files_OnMouseLeftButtonDown(sender, e);
		}
	}
}
