/*
 * WPF control with markup-only content, loaded by InitializeComponent when it is constructed.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part
{
  /// <summary>
  /// 样式类型
  /// </summary>
  public partial class StyleView:UserControl
  {
    public StyleView()
    {
      InitializeComponent();
    }
  }
}
