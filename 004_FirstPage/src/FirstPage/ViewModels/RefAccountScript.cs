/*
 * Refreshes the account data cached in GlobalInfo, through the company API for enterprise users or
 * the user API otherwise, then closes the view model. ActivateMainWin raises the main window by
 * briefly setting Topmost.
 */
using PelneZa;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;

namespace FirstPage.ViewModels
{
    public class RefAccountScript : BrowserViewScriptBase
    {
        #region native
        public async void refAccountCallback()
        {
            if (GlobalInfo.IsEnterprise)
            {
                var Res = await EnterpriseApi.GetCompanyInfoAsync();
                // A null or failed response keeps the previous CompanyInfo, and the view still
                // closes.
                if (Res != null && Res.IsOk)
                    GlobalInfo.CompanyInfo = Res.data;
            }
            else
            {
                var Res = await LykApi.GetUserApi().RefreshAccountData();
                // Only status 1 replaces SigninData; other statuses keep the old value.
                if (Res.status == 1)
                {
                    var info = JsonHelper.JsonDeserialize<SigninData>(Res.data.ToString());
                    GlobalInfo.SigninData = info;
                }
            }

            await ViewModel.TryCloseAsync();
        }

        public void ActivateMainWin()
        {
            Func<Task> func = async () =>
            {
                // The lambda runs on a thread-pool thread, so Topmost changes go through the
                // Dispatcher. Clearing it after 100 ms brings the window forward without pinning
                // it above other windows.
                Application.Current.Dispatcher.Invoke(() => GlobalInfo.MainWindow.Topmost = true);
                await Task.Delay(100);
                Application.Current.Dispatcher.Invoke(() => GlobalInfo.MainWindow.Topmost = false);
            };
            Task.Run(func);
        }
        #endregion
    }
}
