using System.Windows;
using System.Windows.Controls;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// RightMenuView.xaml 的交互逻辑
    /// </summary>
    public partial class RightMenuView : UserControl
    {
        public RightMenuView()
        {
            InitializeComponent();
        }

        private RightMenuViewModel Menu => DataContext as RightMenuViewModel;

        /// <summary>
        /// 所点列表行的数据
        /// </summary>
        private static CommonModel ItemOf(object sender) => (sender as FrameworkElement)?.DataContext as CommonModel;

        private void OpenMax_Click(object sender, RoutedEventArgs e) => Menu?.OpenMax(ItemOf(sender));

        private void RemoveRendererToRes_Click(object sender, RoutedEventArgs e) => Menu?.RemoveRendererToRes(ItemOf(sender));

        private void DeleteRendererRar_Click(object sender, RoutedEventArgs e) => Menu?.DeleteRendererRar(ItemOf(sender));

        private void AddItem_Click(object sender, RoutedEventArgs e) => Menu?.AddItem(ItemOf(sender));

        private void DecompressRendererRar_Click(object sender, RoutedEventArgs e) => Menu?.DecompressRendererRar(ItemOf(sender));
    }
}
