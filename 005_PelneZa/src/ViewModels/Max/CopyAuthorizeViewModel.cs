/*
 * A window view model whose title comes from the language resources; Show opens it through
 * WindowHelper with true and Dock.Bottom, while Determine and Run have empty bodies and RestartLyk
 * returns true without doing anything else.
 */
using System.Windows;
using Caliburn.Micro;
using KuWService;
using KuWeb.WebAPI;
using RalriLia;
using WebHandle.KuMax;

namespace PelneZa.ViewModels.Max
{
    /// <summary>
    /// 拷贝授权视图模型
    /// </summary>
    public class CopyAuthorizeViewModel : ScreenEx
    {
        public CopyAuthorizeViewModel()
        {
            this.DisplayName = LanguageManager.GetValue("System.CopyAuthorize");
        }

        /// <summary>
        /// 确定
        /// </summary>
        public override void Determine()
        {
        }

        /// <summary>
        /// 显示
        /// </summary>
        public static void Show()
        {
            WindowHelper.Show<CopyAuthorizeViewModel, PelneZa.Views.Max.CopyAuthorizeView>(true, System.Windows.Controls.Dock.Bottom);
        }

        /// <summary>
        /// 重启程序
        /// </summary>
        /// <returns></returns>
        public static bool RestartLyk()
        {
            // Every call returns true, so callers that test the result always take their success
            // branch.
            return true;
        }

        /// <summary>
        /// 运行
        /// </summary>
        public static void Run()
        {

        }
    }
}
