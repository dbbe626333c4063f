/*
 * Code-behind for a user control that only loads its XAML content through InitializeComponent and
 * adds no behaviour.
 */
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views
{
    /// <summary>
    /// ImageSearchView.xaml 的交互逻辑
    /// </summary>
    public partial class ImageSearchView : UserControl
    {
        public ImageSearchView()
        {
            InitializeComponent();
        }
    }
}
