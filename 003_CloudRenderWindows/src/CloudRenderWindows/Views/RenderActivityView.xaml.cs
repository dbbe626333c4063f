using PelneZa;
using PelneZa.Controls;
using PelneZa.Tools;
using PelneZa.Plugins;
using PelneZa.Models;
using CloudRenderWindows.Models;
using CloudRenderWindows.ViewModels;
using CloudRenderWindows.Tools;
using System.Windows;
using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// RenderActivityView.xaml 的交互逻辑
    /// </summary>
    public partial class RenderActivityView : MaskWindow
    {
    }
}
