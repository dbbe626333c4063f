/*
 * Runs the main view's startup once OnView gets its view: each init step is awaited in turn, and
 * render settings are fetched only when none are loaded yet. The activity is then shown, and after
 * a half-second pause the shared render view models are attached and data is refreshed on the UI
 * thread. The remaining ticket count is fetched in a background task, the locator is reset to
 * defaults and the stored selection index is applied again.
 */
using CloudRenderWindows.Transfer;
using CloudRenderWindows.Views;
using PelneZa;
using PelneZa.Implements;
using PelneZa.Implements.Api;
using System;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;

namespace CloudRenderWindows.ViewModels
{
    public partial class MainViewModel : Screen, IApp
    {
        public async void OnView(object view)
        {
            await InitData();
            await InitCompanyMember();
            await InitAd();

            await InitRender3Line();

            if (RenderSettingInfo.Instance is null)
            {
                await RenderSettingInfo.GetRenders();
            }

            await InitRenderTicket();

            ShowActivity();

            await Task.Delay(TimeSpan.FromSeconds(0.5D));

            Render3xVM = Render3xViewModel.Instance;
            Render1VM = Render1ViewModel.Instance;
            Render1VM.Progress = 100;

            // Invoke blocks until RefreshData has run on the UI thread, so it finishes before the
            // ticket count request starts.
            System.Windows.Application.Current.Dispatcher.Invoke(RefreshData);

            await RefreshTicketCount();

            VMLocator.Instance.Default();

            SelectIndex = mSelectIndex;
        }

        private async Task RefreshTicketCount()
        {
            await Task.Run(async () =>
            {
                //更新余量
                var rtcResp = await GlobalInfo.Web.PostAsync<WebResult<int>>(WebUrl.usableCount, urlParam: new
                {
                    type = 10,
                });

                await Task.Delay(5);

                // A null response leaves RenderTicketCount at its previous value, whereas a
                // response that is not OK resets it to 0.
                if (rtcResp is null)
                {
                    return;
                }

                //代表成功
                if (rtcResp.IsOk)
                {
                    RenderTicketCount = rtcResp.data;
                }
                else
                {
                    RenderTicketCount = 0;
                }
            });
        }

        public double Height { get; set; }

        public double Width { get; set; }

        private async Task InitData()
        {
            rayRender = new RayRender();
            lltRender = new LLTaskRender();

#pragma warning disable 4014 // 由于此调用不会等待，因此会在调用完成前继续执行当前方法
            // This is queued without being awaited, so Height and Width may be set after InitData
            // has already returned.
            System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                Height = Width = 450 / Helper.DpiX;
            });
#pragma warning restore 4014 // 由于此调用不会等待，因此会在调用完成前继续执行当前方法

            await Task.Delay(5);
        }
    }
}
