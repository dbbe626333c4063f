/*
 * Code-behind for a view deriving from MaskWindow; its only logic is the constructor loading the
 * content defined in the markup.
 */
using PelneZa;
using PelneZa.Controls;
using PelneZa.Models;
using CloudRenderWindows.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// RenderActivityView.xaml 的交互逻辑
    /// </summary>
    public partial class RenderActivityView : MaskWindow
    {
        public RenderActivityView()
        {
            InitializeComponent();
        }
    }
}
