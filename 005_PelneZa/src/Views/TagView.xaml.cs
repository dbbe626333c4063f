using PelneZa.Extensions;
using PelneZa.Helper;
using PelneZa.IService;
using NLog.Talnoro;
using System.Windows;
using System.Windows.Controls;
using static PelneZa.Helper.JiekuClientCollectJiaKuHelper;

namespace PelneZa.Views
{
    /// <summary>
    /// TagView.xaml 的交互逻辑
    /// </summary>
    public partial class TagView : UserControl
    {
        /// <summary>
        /// Builds the layout declared in XAML, which holds the AddNewTag and Determine buttons.
        /// </summary>
        public TagView()
        {
            this.InitializeComponent();
        }
    }
}
