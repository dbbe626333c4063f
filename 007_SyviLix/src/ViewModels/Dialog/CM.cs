using PelneZa;
using SyviLix.ViewModels.Message;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace SyviLix.ViewModels.Dialog
{
    /// <summary>
    /// 界面的忙碌提示、图片窗口和对话框
    /// </summary>
    public static class CM
    {
        /// <summary>
        /// 显示忙碌（进度条）
        /// </summary>
        public static void Busyise() => GlobalInfo.Tip.ShowProgressBar(true);

        /// <summary>
        /// 取消忙碌
        /// </summary>
        public static void ResetBusyise() => GlobalInfo.Tip.ShowProgressBar(false);

        /// <summary>
        /// 在图片窗口中查看 url 的图片
        /// </summary>
        public static void Window(string url)
        {
            _ = GlobalInfo.WindowManager.ShowWindowAsync(new PicturesViewModel(new List<string> { url }, 0));
        }

        /// <summary>
        /// 以模态对话框显示 TContent
        /// </summary>
        public static bool? Dialog<TContent>() where TContent : UIElement, new()
        {
            return CreateDialog(new TContent()).ShowDialog();
        }

        /// <summary>
        /// 以模态对话框显示 TContent；loading 时先显示 TLoading，delay 毫秒后换成 TContent
        /// </summary>
        public static bool? Dialog<TContent, TLoading>(bool loading = false, int delay = 0) where TContent : UIElement, new() where TLoading : UIElement, new()
        {
            var window = CreateDialog(loading ? new TLoading() : new TContent());
            if (loading)
            {
                window.Loaded += async (s, e) =>
                {
                    await Task.Delay(delay);
                    window.Content = new TContent();
                };
            }
            return window.ShowDialog();
        }

        static Window CreateDialog(UIElement content)
        {
            return new Window
            {
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
        }
    }
}
