/*
 * Code-behind for a user control whose constructor only loads its markup-defined content and adds
 * no other behaviour.
 */
using PelneZa;
using PelneZa.Models;
using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// RenderConversionView.xaml 的交互逻辑
    /// </summary>
    public partial class RenderConversionView : UserControl
    {

        public RenderConversionView()
        {
            InitializeComponent();
        }


    }
}
