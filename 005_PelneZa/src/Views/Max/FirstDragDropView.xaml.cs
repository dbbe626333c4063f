/*
 * Code-behind for a user control that dims or brightens the MouseInBg element as the pointer
 * enters or leaves a border.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace PelneZa.Views.Max
{
    public partial class FirstDragDropView : UserControl                      
    {
        public FirstDragDropView()
        {
            InitializeComponent();           
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering sets opacity to 0.1 and leaving sets 0.8, so the element stays mostly
            // visible while the pointer is outside.
            MouseInBg.Opacity = 0.1;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            MouseInBg.Opacity = 0.8;
        }
    }
}
