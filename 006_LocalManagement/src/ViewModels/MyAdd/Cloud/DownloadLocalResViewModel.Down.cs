/*
 * Confirms the download dialog. It first makes sure the user is logged in, then asks the server
 * for download URLs for every selected item under the chosen pay type. Only when that request
 * succeeds does it run the base confirmation, bring the main window forward and start the batch
 * download on a worker thread.
 */
using System;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd.Cloud
{
    public partial class DownloadLocalResViewModel : ScreenEx
    {
        /// <summary>
        /// 确定
        /// </summary>
        public override async void Determine()
        {
            if (!await GlobalCache.EnsureLogin())// 确保登录
            {
                return;
            }
            int payType = SelPayTypeItem.pay_type;
            // The server gets the ll_id values joined by commas; for example, ids 12 and 34 become
            // "12,34".
            string ids = string.Join(",", ThingInfos.Select(t => t.ResApiInfo.ll_id.ToString()));
            var result = await MyAddApi.GetMyAddApi().GetLocalResDownUrlAsync(ids, payType);
            var urls = result.data;
            if (!result.IsOk || urls == null)
            {
                ShowMessage(result.msg);
                return;
            }
            // This line is reached only after a successful URL request, so a failed request
            // returns before the base confirmation runs.
            base.Determine();
            Application.Current.MainWindow?.Activate();
            try
            {
                await Task.Run(() => DownloadLocalRes(urls));
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }
    }
}
