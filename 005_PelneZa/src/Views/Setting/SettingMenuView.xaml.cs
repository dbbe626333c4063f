/*
 * Code-behind for a settings button that opens its context menu on any mouse press other than the
 * left button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelneZa.Views.Setting
{
    public partial class SettingMenuView : UserControl
    {
        public SettingMenuView()
        {
            InitializeComponent();
            // The menu is attached to the button so that the handler below can open it.
            this.SettingButton.ContextMenu = this.SettingContextMenu; 
        }
        private void SettingButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A left press does nothing here, while any other press, such as a right click, is
            // marked handled and opens the menu.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
            }
            else
            {
                e.Handled = true;
                SettingContextMenu.IsOpen = true;
            }
        }
    }
}
