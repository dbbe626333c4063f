using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Panorama.Models;
using PelneZa;

namespace Panorama.ViewModels
{
    /// <summary>
    /// Members of the root view model that its parts call but none of them declares.
    /// </summary>
    public partial class MainViewModel
    {
        bool isLoaded = false;
        bool isSubscribed = false;

        /// <summary>
        /// Licence numbers of the members whose panoramas are listed; none are issued here, so
        /// members come from the enterprise member list only.
        /// </summary>
        IEnumerable<string> LicenseNo => Enumerable.Empty<string>();

        /// <summary>
        /// After the view is up: the filter handlers start reacting, and the module listens for
        /// panoramas committed in the composite window.
        /// </summary>
        void AfterViewLoaded()
        {
            EventEnabled = true;
            if (!isSubscribed)
            {
                GlobalInfo.Aggregator.SubscribeOnUIThread(this);
                isSubscribed = true;
            }
        }

        /// <summary>
        /// The selected items, or null when none is selected.
        /// </summary>
        List<PanoramaViewModel> GetList()
        {
            var list = PanoramaCollections.Where(p => p.Selected).ToList();
            return list.Count == 0 ? null : list;
        }

        bool CanDeletePanorama(PanoramaViewModel p)
        {
            return p.HasModifyPermission();
        }

        /// <summary>
        /// Items still being made are kept when the list is loaded again.
        /// </summary>
        bool ShouldKeepPanorama(PanoramaViewModel p)
        {
            return p.Rendering;
        }

        /// <summary>
        /// Fills the list on the UI thread: the kept items first, then the page loaded.
        /// </summary>
        void LoadPanoramas(WebPageResult<PanoramaData> data, List<PanoramaViewModel> kept)
        {
            Execute.OnUIThread(() =>
            {
                foreach (var p in kept)
                    PanoramaCollections.Add(p);
                foreach (var d in data.data?.list ?? new List<PanoramaData>())
                    PanoramaCollections.Add(new PanoramaViewModel(d));
            });
        }

        /// <summary>
        /// A panorama committed in the composite window: shown first in the list and uploaded.
        /// </summary>
        void CopyPanorama(PanoramaViewModel vm)
        {
            PanoramaCollections.Insert(0, vm);
            vm.Upload();
        }
    }
}
