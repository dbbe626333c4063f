/*
 * Code-behind for SingleAddView; its constructor only builds the XAML-defined content and adds no
 * logic.
 */
namespace LocalManagement.Views.MyAdd.Single
{
    /// <summary>
    /// SingleAddView.xaml 的交互逻辑
    /// </summary>
    public partial class SingleAddView
    {
        public SingleAddView()
        {
            InitializeComponent();
        }
    }
}
