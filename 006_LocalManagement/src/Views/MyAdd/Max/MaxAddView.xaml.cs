/*
 * Code-behind for MaxAddView; its constructor only builds the XAML-defined content and adds no
 * logic.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Max
{
    /// <summary>
    /// MaxAddView.xaml 的交互逻辑
    /// </summary>
    public partial class MaxAddView
    {
        public MaxAddView()
        {
            InitializeComponent();
        }
    }
}
