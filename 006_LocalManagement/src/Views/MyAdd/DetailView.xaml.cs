using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.Views.MyAdd
{
    public partial class DetailView : UserControl
    {
        public DetailView()
        {
            InitializeComponent();
        }

        #region 触显标签编辑器
        /// <summary>
        /// Wired to the inner Grid around TagItemsBorder, not to the Grid named ZoomBorder.
        /// </summary>
        private void ZoomBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            //显示标签编辑器
            this.TagItemsBorder.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Collapsed, unlike Hidden, frees the editor's layout space.
        /// </summary>
        private void ZoomBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            //不显示标签编辑器
            this.TagItemsBorder.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
