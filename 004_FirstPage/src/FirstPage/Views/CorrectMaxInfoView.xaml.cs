/*
 * Code-behind for a user control that only builds the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstPage.Views
{
    /// <summary>
    /// CorrectMaxInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class CorrectMaxInfoView : UserControl
    {
        public CorrectMaxInfoView()
        {
            // Creates the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
