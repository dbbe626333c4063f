using CloudRenderWindows.Models;
using PelneZa;
using PelneZa.Models;
using PelneZa.Tools;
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
            // The drop-down binds to the shared Global.FrmVM instance, not to a view model of its
            // own.
            this.DataContext = Global.FrmVM;
        }


    }
}
