/*
 * Holds no code beyond the constructor, which loads this control's XAML layout.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part
{
  /// <summary>
  /// 标签
  /// </summary>
  public partial class TagView:UserControl
  {
    public TagView()
    {
      InitializeComponent();
    }
  }
}
