using Caliburn.Micro;
using FirstPage.Model;
using PelneZa;
using PelneZa.Models;
using System.Threading.Tasks;

namespace FirstPage.ViewModels
{
    /// <summary>
    /// 在线资源详情
    /// </summary>
    public partial class OnlineResDetailViewModel : Screen
    {
        /// <summary>
        /// async void override, so exceptions thrown after the await are not observed by the
        /// caller; the download panel is only built once InitData and FreshView (which loads the
        /// dynamic info it reads) have finished.
        /// </summary>
        protected override async void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            this.AppData = AppConfig.ThisAPPData;
            await InitData();
            await FreshView();

            if (DynamicDetailInfo != null)
            {
                DetailDownloadVM = new DetailDownloadViewModel(OnlineResDetailInfo.LLID,
                    OnlineResDetailInfo.ResType, OnlineResDetailInfo.ResName,
                    DynamicDetailInfo.ll_id_alias, OnlineResDetailInfo);
                // The download events are handed to the panel, so they are attached once it exists.
                InitEvent();
            }
        }

        public AppData AppData { get; set; }

        private AppData GetAppData() => AppData ?? AppConfig.ThisAPPData;

        private async Task Init_OnlineResDetailInfo(string detaiUrl)
        {
            // Addresses containing the app's API scheme are skipped, so no record is created or
            // loaded for them.
            if (detaiUrl.Contains(GetAppData().ApiScheme))
                return;

            OldResDetailInfo = new ResDto { web_res_url = detaiUrl };
            await InitData();

            // Settings keep their previous type and id when loading yields no record.
            if (this.OnlineResDetailInfo != null)
            {
                GetAppData().CurrentResType = OnlineResDetailInfo.ResType;
                GetAppData().CurrentUidAlias = OnlineResDetailInfo.LLID;
            }
        }
    }
}
