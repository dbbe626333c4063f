using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    /// <summary>
    /// 弹窗标题、标题提示与关闭日志
    /// </summary>
    public static class ScreenHeaderExtensions
    {
        /// <summary>
        /// 窗口关闭时记一条日志
        /// </summary>
        public static void LogOnclosed(this ScreenEx screen)
        {
            screen.Deactivated += (s, e) =>
            {
                if (e.WasClosed)
                    GlobalInfo.Log.Debug(screen.GetType().Name + " closed");
                return Task.CompletedTask;
            };
        }

        /// <summary>
        /// 设置窗口标题
        /// </summary>
        public static void SetHeader(this ScreenEx screen, string title)
        {
            screen.DisplayName = title;
        }
    }
}
