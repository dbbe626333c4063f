/*
 * WPF user control code-behind. The constructor does nothing beyond loading the XAML, so
 * everything the control shows comes from its markup.
 */
using PelneZa;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ClassifyContent
{
    /// <summary>
    /// MyCollectClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class MyCollectClassifyView : UserControl
    {
        public MyCollectClassifyView()
        {
            // Named elements from the markup are only set after this call.
            InitializeComponent();
        }
    }
}
