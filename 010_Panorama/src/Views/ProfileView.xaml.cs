/*
 * Backs a WPF user control whose layout is declared in XAML.
 */
using System.Windows.Controls;

namespace Panorama.Views
{
	public partial class ProfileView : UserControl
	{
		public ProfileView()
		{
			// Builds the XAML-declared elements, so named controls exist only afterwards.
			InitializeComponent();
		}
	}
}
