/*
 * Activation sets the page state, then awaits the company member list and the ad before resetting
 * both render task lists to page 1, clearing them and starting their searches. A separate async
 * void routine asks the server for a render activity, sending this app's installed plugin version,
 * and shows any activity as a modal dialog owned by the main window. Enterprise sessions skip the
 * activity, and every exception in it is swallowed.
 */
using System;
using Caliburn.Micro;
using PelneZa;
using RalriLia.Shared;
using System.Linq;
using CloudRenderWindows.Views;
using System.Runtime.CompilerServices;
using System.Net.Http;
using System.Windows;
using PelneZa.Models.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudRenderWindows.ViewModels
{
    public partial class MainViewModel : Screen, IApp
    {
        /// <summary>
        /// Activation waits for the member list and the ad, then starts both task lists' searches.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Activation comes before the view loads, so the two task lists (the same singletons
            // OnView takes) are set here before the member filter and the searches use them.
            Render3xVM = Render3xViewModel.Instance;
            Render1VM = Render1ViewModel.Instance;
            SelectIndex = 1;
            // Company is only overwritten for enterprise sessions; otherwise it keeps whatever
            // value it held before.
            IsCompany = GlobalInfo.IsEnterprise;
            if (IsCompany)
            {
                Company = GlobalInfo.CompanyInfo;
            }
            await InitCompanyMember();
            await InitAd();
            // Both lists reset their page index and clear before searching, and this happens only
            // after the member list and ad calls finish.
            Render3xVM.pageIndex = 1;
            Render3xVM.ClearTask();
            Render3xVM.SearchData();
            Render1VM.pageIndex = 1;
            Render1VM.ClearTask();
            Render1VM.SearchData();
        }

        /// <summary>
        /// Being async void, callers cannot await this or observe its exceptions, which is why the
        /// body catches everything.
        /// </summary>
        private async void ShowActivityView()
        {
            try
            {
                if (GlobalInfo.IsEnterprise)
                {
                    return;
                }

                // A null plugin list counts as empty, so a missing entry for this app sends
                // version 0.
                var pluginList = GlobalInfo.PluginsVersion ?? new System.Collections.Generic.List<PluginData>();

                var data = pluginList.FirstOrDefault(e => e.app_key == nameof(AppType.CloudRenderWindows));

                int version = 0;
                if (data != null)
                {
                    version = data.version_id;
                }

                var result = await GlobalInfo.Web.PostAsync<WebResult<NewActivityDto>>(RenderUrl.RenderActivity, new { type = "render", version }, true);

                if (result != null)
                {
                    // An activity_type of 0 shows nothing, and result.msg appears only when data
                    // is present with a nonzero type.
                    if (result.data != null && result.data.activity_type != 0)
                    {
                        if (result.IsOk)
                        {
                            // activity_payload is a JSON string whose "Version" field must parse
                            // as an integer, or the catch below ends the routine without a dialog.
                            int activityVersion = Convert.ToInt32(((JObject)JsonConvert.DeserializeObject(result.data.activity_payload))["Version"].ToString());

                            var view = new RenderActivityView();
                            view.Owner = Application.Current.MainWindow;

                            var activityVM = new RenderActivityViewModel(
                                result.data.activity_id,
                                activityVersion,
                                result.data.show_title);

                            StatisticsHelper.Record(15, JsonHelper.JsonSerializer(new
                            {
                                name = "activity",
                                renderId = GlobalInfo.UserInfo?.UserId,
                                version = result.data.activity_id,
                                showContent = result.data.show_title
                            }));

                            // CloseAction is wired before binding, and ShowDialog blocks this
                            // method until the dialog closes.
                            activityVM.CloseAction = () => view.Close();
                            ViewModelBinder.Bind(activityVM, view);
                            view.ShowDialog();
                        }
                        else
                        {
                            GlobalInfo.Tip.ShowCenterTip(result.msg);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
