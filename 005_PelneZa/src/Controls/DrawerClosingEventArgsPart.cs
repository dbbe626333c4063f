using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Controls
{
	public partial class DrawerClosingEventArgs
	{
		private readonly Dock dock;

		public DrawerClosingEventArgs(RoutedEvent routedEvent, Dock dock) : base(routedEvent)
		{
			this.dock = dock;
		}
	}
}
