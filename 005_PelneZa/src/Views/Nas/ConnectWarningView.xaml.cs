/*
 * Code-behind for a user control that loads its XAML layout and keeps a static instance field,
 * initially null.
 */
using System.Windows.Controls;

namespace PelneZa.Views.Nas
{
    /// <summary>
    /// ConnectWarningView.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectWarningView : UserControl       
    {
        private static ConnectWarningView _Instance = null;
        public ConnectWarningView()
        {
            InitializeComponent();
        }
    }
}
