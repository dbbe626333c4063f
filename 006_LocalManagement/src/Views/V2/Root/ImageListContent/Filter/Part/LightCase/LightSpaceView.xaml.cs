/*
 * Code-behind adds no behavior; constructing this control just loads its XAML-defined visual tree.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part.LightCase
{
  /// <summary>
  /// 浅色空间
  /// </summary>
  public partial class LightSpaceView : UserControl
  {
    public LightSpaceView()
    {
      InitializeComponent();
    }
  }
}
