/*
 * WPF user control whose visuals come from XAML, loaded once in the constructor.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part
{
  /// <summary>
  /// 标签菜单
  /// </summary>
  public partial class TagsView:UserControl
  {

    public TagsView()
    {
      InitializeComponent();
    }
  }
}
