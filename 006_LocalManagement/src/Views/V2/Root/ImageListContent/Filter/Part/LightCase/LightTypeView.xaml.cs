/*
 * Plain WPF user control: InitializeComponent, generated from the XAML, builds its content when
 * constructed.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part.LightCase
{
  /// <summary>
  /// 浅色类型
  /// </summary>
  public partial class LightTypeView:UserControl
  {
    public LightTypeView()
    {
      InitializeComponent();
    }
  }
}
