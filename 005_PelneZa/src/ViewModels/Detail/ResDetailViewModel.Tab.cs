using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using PelneZa.Models;

namespace PelneZa.ViewModels.Detail
{
    /// <summary>
    /// 详情窗口（ResDetailMainViewModel）中的一个标签页：显示的资源、粘贴命令、旧版本
    /// </summary>
    public partial class ResDetailViewModel : ScreenEx
    {
        public ResDetailViewModel()
        {
            ResListViewModel = new ResListViewModel(this);
            OldVersionCommand = new RelayCommand(a => OpenOldVersions());
        }

        /// <summary>
        /// 资源ID；旧版本的标签页为 0
        /// </summary>
        public int ResId { get; set; }

        public ResDto ResDetail { get; set; }

        /// <summary>
        /// 粘贴（Ctrl+V）命令，没有时为 null
        /// </summary>
        public RelayCommand KeyCommand { get; set; }

        /// <summary>
        /// 打开旧版本：详情窗口旧版本列表中的每个旧版本各开一个标签页
        /// </summary>
        public RelayCommand OldVersionCommand { get; }

        public ResListViewModel ResListViewModel { get; }

        private void OpenOldVersions()
        {
            var main = IoC.Get<ResDetailMainViewModel>();
            foreach (var old in main.OldResList.Where(t => t.OldVersionResId > 0).ToList())
            {
                var item = new ResDetailViewModel { ResDetail = old };
                main.ShowItemAsync(item);
            }
        }

        /// <summary>
        /// 把本页的视图放进 main
        /// </summary>
        public void ReplaceContent(Panel main)
        {
            var view = ViewLocator.LocateForModel(this);
            if (view is FrameworkElement element)
                element.DataContext = this;
            main.Children.Clear();
            main.Children.Add(view);
        }

        public void Dispose()
        {
            ResListViewModel.ResList.Clear();
        }
    }
}
