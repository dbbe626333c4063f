using System;
using System.Linq;
using System.Threading.Tasks;
using PelneZa.Models;
using PelneZa.ViewModels;
using Caliburn.Micro.Core;
using PelneZa.Common;

namespace FirstPage.ViewModels
{
    public class HomePageViewModel : ImagePanelViewModel
    {
        public HomePageViewModel(SearchResInfo searchInfo, bool isOnline) : base(searchInfo, isOnline)
        {
        }
        public override async Task<ResLstDto> GetPageLst()
        {
            var d = await ApiClient.Instance.GetHomePageLst(CurrModel);
            // A null result or an empty ResLst skips logging; the result is still returned as is.
            if (d != null && d.ResLst.Count > 0)
            {
                // The log gets one comma-joined string of the ResIds, e.g. ids 7, 9, 12 become
                // "7,9,12", tagged with the current site.
                LogHelper.Log(String.Join(",", d.ResLst.Select(a => a.ResId)), CurrModel.WebSitesLogic, 1);
            }

            return d;
        }
    }
}
