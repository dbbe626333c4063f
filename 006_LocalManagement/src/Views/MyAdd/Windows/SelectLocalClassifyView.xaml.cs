/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Windows
{
    /// <summary>
    /// SelectLocalClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectLocalClassifyView : UserControl
    {
        public SelectLocalClassifyView()
        {
            // Builds the XAML-defined elements; anything added later in this constructor must come
            // after it.
            InitializeComponent();
        }
    }
}
