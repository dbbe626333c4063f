/*
 * Window that creates its own view model and loads its data, sends Ctrl+V to that view model's
 * screen-capture handler, and lets the user drag the window, focus the name box, and see a paste
 * tip while hovering the paste button.
 */
using SoldaLix.Controls;
using SoldaLix.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoldaLix.Views
{
    /// <summary>
    /// Interaction logic for SaveModelView.xaml
    /// </summary>
    public partial class SaveModelView : Window
    {
        public SaveModelView()
        {
            InitializeComponent();

            var modle = new SaveModelViewModel();
            DataContext = modle;
            modle.InitData();

            this.KeyDown += (c, e) =>
            {
                // Modifiers must equal Control exactly, so Ctrl+Shift+V does not match.
                if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    ((SaveModelViewModel)DataContext).OnShowQqScreenCapture(null);
                    // Marks the key handled so later handlers on this route skip it.
                    e.Handled = true;
                }
            };
        }

        private void SaveModelWin_MouseLeftButtonDown(object c, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void OnSelectName_Click(object c, RoutedEventArgs e)
        {
            ModelNameTextBox.Focus();
        }

        private void OnPasteBtn_MouseMove(object c, MouseEventArgs e)
        {
            // Set again on every pointer move; MouseLeave hides it.
            PasteTipGrid.Visibility = Visibility.Visible;
        }

        private void OnPasteBtn_MouseLeave(object c, MouseEventArgs e)
        {
            PasteTipGrid.Visibility = Visibility.Collapsed;
        }
    }
}
