/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace PelneZa.Views.Max
{
    /// <summary>
    /// CopyAuthorizeView.xaml 的交互逻辑
    /// </summary>
    public partial class CopyAuthorizeView : UserControl             
    {
        public CopyAuthorizeView()
        {
            InitializeComponent();
        }
    }
}
