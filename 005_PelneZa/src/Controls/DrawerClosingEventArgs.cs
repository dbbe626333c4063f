/*
 * Routed event arguments through which a handler can veto a drawer closing; they also expose the
 * Dock side.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Controls
{
	public partial class DrawerClosingEventArgs : RoutedEventArgs
	{
		public void Cancel()
		{
			this.IsCancelled = true;
		}

		public bool IsCancelled { get; private set; }
		public Dock Dock
		{
			get
			{
				return this.dock;
			}
		}
	}
}
