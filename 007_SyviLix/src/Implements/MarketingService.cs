/*
 * Shows activity data as campaigns, either in an app window or in the browser, and opens an edit
 * panel for pushed activities. DoCampaign downloads the first campaign video to a temp file,
 * writes the activity as a script next to a local HTML page, and points a window at that page.
 * MarketingPush fetches activity details from the server one call at a time, guarded by a
 * single-slot semaphore. Failures are shown in an error message box instead of being thrown.
 */
using Caliburn.Micro;
using KuWebHelper;
using PelneZa;
using SyviLix.ViewModels;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;

namespace SyviLix.Implements
{
    public class MarketingService : IMarketingService
    {
        /// <summary>
        /// Starts with one free slot, so only one MarketingPush fetches at a time and later calls
        /// wait their turn.
        /// </summary>
        private SemaphoreSlim _pushSemaphore = new SemaphoreSlim(1);

        public SemaphoreSlim PushSemaphore { get => _pushSemaphore; set => _pushSemaphore = value; }

        public async void DoCampaign(Activity data, string windowId)
        {
            try
            {
                // Walks campaigns, pages and elements in order and takes the first video that
                // Utils.GetFirstElement accepts, or null when none does.
                var video = data.Campaigns.SelectMany(x => x.Pages.SelectMany(y => y.Elements.Where(z => z.Type == ElementType.Video))).FirstOrDefault(Utils.GetFirstElement);
                if (video != null)
                {
                    var videoPath = Path.Combine(AppConfig.TempNoWebRootPath, "campaign_movie.m4v");
                    // Every campaign reuses this fixed file name, so the earlier download is
                    // removed first.
                    if (File.Exists(videoPath))
                        Utils.TryDelete(videoPath);

                    var videoUrl = Path.Combine($"{video.VideoUrl}");
                    await Utils.DownloadFileAsync(videoUrl, videoPath);
                }
                var w = ShareInstance.GetWindow(windowId);
                var activityPath = Path.Combine(AppConfig.TempActivityPath, "index.js");
                if (File.Exists(activityPath))
                    Utils.TryDelete(activityPath);
                // The page reads the activity from the global ACTIVITY_DATA, so index.js must be
                // written before Source is set.
                var dataText = $"window.ACTIVITY_DATA = {data.ToJson()}";
                File.WriteAllText(activityPath, dataText);
                w.Source = new Uri(Path.Combine(AppConfig.TempActivityPath, "index.html"));
                w.Show();
                w.DevTools();
            }
            catch (Exception ex)
            {
                ShareInstance.ShowErrorMessageBox("DoCampaign", ex);
            }
        }

        public void ClientPage(string value)
        {
            // Base64 of the UTF-8 bytes keeps non-ASCII text usable inside the activityData query
            // parameter.
            var encoding = Utils.BytesToBase64Str(Encoding.UTF8.GetBytes(value));
            // UseShellExecute hands the URL to the system's default browser.
            Process.Start(new ProcessStartInfo
            {
                FileName = $@"http://127.0.0.1:6001/#/activityViewForApp/?activityData={encoding}",
                UseShellExecute = true
            });
        }

        public async void MarketingPush(string data)
        {
            try
            {
                // Waits asynchronously until the previous push releases. It sits inside the
                // try, so the finally below releases even when this call fails.
                await _pushSemaphore.WaitAsync();
                Debug.WriteLine($"{DateTime.Now} 推送申请成功,进行推送");
                if (Application.Current.MainWindow == null)
                    throw new Exception($"Application.Current.MainWindow为空");
                var json = new
                {
                    appKey = "YOUR_APP_KEY",
                    channelId = "YOUR_CHANNEL_ID",
                    activityId = data,
                    timestamp = DateTime.Now.Millisecond.ToString(),
                    nonce = "123",
                    sign = "YOUR_SIGN"
                };
                var responeData = await GlobalInfo.Web.PostJsonAsync<WebResult<Activity>>($"{AppConfig.ApiClient}/activity/getActivityDataDetail", json);
                if (responeData == null)
                    throw new Exception("远程返回数据时发生错误");
                // Three checks tell apart a missing response, a failure reported by the server,
                // and a success with no activity data.
                if (!responeData.IsOk)
                    throw new Exception(responeData.Message);
                if (responeData.Data == null)
                    throw new Exception($"未获取到服务器返回的活动数据,请求地址{AppConfig.ApiClient}/activity/getActivityDataDetail,发送内容{json.ToJson()}");
                // Builds and shows the panel on the UI thread, whichever thread the await resumed
                // on.
                Caliburn.Micro.Execute.OnUIThread(() =>
                {
                    var w = new MarketingEditViewModel(responeData.Data);
                    IoC.Get<ItemPanel>().Show(w);
                });

            }
            catch (Exception ex)
            {
                ShareInstance.ShowErrorMessageBox("MarketingPush", ex);
            }
            finally
            {
                _pushSemaphore.Release();
            }
        }

        public void ReleasePushSemaphore()
        {
            // Releases only when the slot is taken, so a call while no push holds it leaves the
            // count at one.
            if (_pushSemaphore != null && _pushSemaphore.CurrentCount == 0)
                _pushSemaphore.Release();
        }
    }
}
