/*
 * WPF user control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part.LightCase
{
  /// <summary>
  /// 浅色气围
  /// </summary>
  public partial class LightAtmosphereView:UserControl
  {
    public LightAtmosphereView()
    {
      InitializeComponent();
    }
  }
}
