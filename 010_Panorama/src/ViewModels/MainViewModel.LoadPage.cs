/*
 * Fetches one page of panorama entries from the past year and loads them into the collection,
 * clearing it first unless scrolling. The busy flags are raised during the call and reset before
 * each return.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Generic;
using Panorama.Models;
using PelneZa;
using System.Linq;
using Panorama.API;
using System.Web;
using Caliburn.Micro;

namespace Panorama.ViewModels {
    public partial class MainViewModel : Screen, IApp, IHandle<CompositeViewModel> {
        async void Main(bool scroll) {
            var fromTime = DateTimeOffset.UtcNow.AddYears(-1).Ticks;
            var toTime = DateTimeOffset.UtcNow.Ticks;

            isInitialized = false;
            Indeterminate = true;

            // Ten items are requested per page, and member id 0 is sent when no member is
            // selected.
            var data = await Implements.GetAPI().PanoramaList(TypeSelected.Id, MemberSelected == null ? 0 : MemberSelected.Id, fromTime, toTime, pageindex: currentPage, 10, Keyword);
            var panoramaList2 = new List<PanoramaViewModel>();

            if (data == null) {
                GlobalInfo.Tip.ShowCenterTip(ResourceHost.ResourceLookup.RID((int)LangKeyEnums.ServerConnectError));
                // A null response resets paging so the next load starts from the first page.
                currentPage = 1;
                isInitialized = true;
                Indeterminate = false;
                return;
            }

            if (data.status != 1) {
                isInitialized = true;
                Indeterminate = false;
                return;
            }

            if (!scroll) {
                // Before clearing, entries passing ShouldKeepPanorama are saved and passed to
                // LoadPanoramas alongside the new data.
                panoramaList2 = PanoramaCollections.Where(ShouldKeepPanorama).ToList();
                PanoramaCollections.Clear();
            }

            await Task.Factory.StartNew(() => LoadPanoramas(data, panoramaList2));
            // The page advances only after a successful load, so a non-success status retries the
            // same page.
            currentPage++;

            isInitialized = true;
            Indeterminate = false;
        }
    }
}
