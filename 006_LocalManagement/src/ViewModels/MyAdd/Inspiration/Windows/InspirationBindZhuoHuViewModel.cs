/*
 * Fetches a binding URL from InspirationClient on the UI thread and opens the QQ binding dialog
 * with it, turning any exception into a retry-later tip.
 */
using System;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Apis.Inspiration;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    public partial class InspirationBindZhuoHuViewModel : ScreenEx
    {
        public InspirationBindZhuoHuViewModel()
        {
            DisplayName = "inspiration-zhuohu-bind";
        }

        /// <summary>
        /// The vm argument, not this instance, becomes the dialog's parent window, which its
        /// callback later closes.
        /// </summary>
        public async void ShowQqWindow(InspirationBindZhuoHuViewModel vm)
        {
            try
            {

                await Execute.OnUIThreadAsync(async () =>
                {
                    var url = await InspirationClient.BindZhuoHuQq();
                    InspirationBindZhuoHuQqViewModel.Show(vm, url);
                });
            }
            catch (Exception e)
            {
                GlobalInfo.Tip.ShowCenterTip("请求失败,请稍后再试");
            }
        }
    }
}
