/*
 * Runs one sync of online collected data for this view model. It awaits a login check, then stops
 * with a tip if initialisation is unfinished, the API object is missing or a sync is already
 * running. Otherwise it runs the context's check on a worker thread and reports the outcome before
 * reloading.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Views.MyAdd.Inspiration;
using System;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel : ScreenEx

    {
        public async void SyncOnlineCollData(string isToCloud = "-1")
        {
            var sameCloudViewModel = this;
            var syncContext = new SyncContext();
            syncContext.ViewModel = this;

            bool logInRet = await GlobalCache.EnsureLogin();

            if (logInRet == false)
            {
                return;
            }

            // The flag compares the argument with a resource string and is set before the guards
            // below, which can still return early.
            syncContext.hasResult = isToCloud == ResourceStrings.ResourceLookup.GetResource(42358);

            if (sameCloudViewModel.IsFinishInit == false)
            {
                sameCloudViewModel.TipContent = ResourceStrings.ResourceLookup.GetResource(46678);
                return;
            }

            if (LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi() == null)
            {
                sameCloudViewModel.TipContent = ResourceStrings.ResourceLookup.GetResource(47652);
                return;
            }

            if (sameCloudViewModel.IsSyncing == true)
            {
                sameCloudViewModel.TipContent = ResourceStrings.ResourceLookup.GetResource(47682);
                return;
            }

            // Set before the await, so a second call made while this run is pending stops at the
            // guard above.
            sameCloudViewModel.IsSyncing = true;
            sameCloudViewModel.SetOperationMessage(ResourceStrings.ResourceLookup.GetResource(47706), null);

            // Task.Run unwraps the inner task, so the result is the (success, count) tuple.
            var disLog = await Task.Run(new Func<Task<Tuple<bool, int>>>(syncContext.CheckSyncAsync));

            sameCloudViewModel.IsSyncing = false;

            if (disLog.Item1)
            {
                string tip = ResourceStrings.ResourceLookup.GetResource(47728);

                // A result of (true, 3) appends the formatted count, while (true, 0) shows only
                // the base tip.
                if (disLog.Item2 > 0)
                {
                    tip = tip + string.Format(ResourceStrings.ResourceLookup.GetResource(47746), disLog.Item2);
                }

                sameCloudViewModel.SetOperationMessage(tip, null);
            }
            else
            {
                sameCloudViewModel.SetOperationMessage(ResourceStrings.ResourceLookup.GetResource(47774), null);
            }

            // The data is reloaded after both success and failure.
            sameCloudViewModel.LoadData(false);
        }
    }
}
