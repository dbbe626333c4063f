using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Panorama.API;
using Panorama.Models;
using PelneZa;

namespace Panorama.ViewModels
{
    /// <summary>
    /// The category and list queries of the root view model, answered by the panorama API of
    /// the signed-in edition (Implements.GetAPI()).
    /// </summary>
    internal static class DynamicServices
    {
        /// <summary>
        /// The enterprise members holding the given licence number.
        /// </summary>
        public static IEnumerable<MemberData> GetMemberData(string licenseNo, AppType appType)
        {
            if (!(Implements.GetAPI() is EnterprisePanorama api))
                return Enumerable.Empty<MemberData>();
            var result = Task.Run(() => api.EnterpriseMembers()).GetAwaiter().GetResult();
            if (result == null || result.status != 1 || result.data == null)
                return Enumerable.Empty<MemberData>();
            return result.data.Where(m => m.LiceseKey == licenseNo).ToList();
        }

        /// <summary>
        /// Loads one page of 8 panoramas of the chosen member and category and hands the page and
        /// the total to the view model; the result says whether more pages remain.
        /// </summary>
        public static async Task<bool> GetPanorama(string licenseKey, string keyword, AppType appType, int page, string memberKey, string typeValue, Func<PanoramaPage, int, bool> loaded)
        {
            int.TryParse(typeValue, out var typeid);
            var result = await Implements.GetAPI().PanoramaList(typeid, 0, 0, 0, page, 8, keyword);
            if (result == null || result.status != 1)
                return false;
            var items = new PanoramaPage();
            items.AddRange(result.data?.list ?? new List<PanoramaData>());
            return loaded(items, result.data?.total ?? 0);
        }
    }

    /// <summary>
    /// One loaded page of panoramas, with the dispatcher of the view that shows them.
    /// </summary>
    internal class PanoramaPage : List<PanoramaData>
    {
        public Dispatcher AppDispatcher { get; set; }
    }
}
