using System;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Models;
using PelneZa.ViewModels;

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
            // A null result or an empty list skips logging; the result is still returned as is.
            if (d != null && d.list.Count > 0)
            {
                // The log gets one comma-joined string of the LLIDs, e.g. ids 7, 9, 12 become
                // "7,9,12", tagged with the current site.
                GlobalInfo.Log.Info(String.Join(",", d.list.Select(a => a.LLID)), null, CurrModel.SearchFromSite, 1);
            }

            return d;
        }
    }
}
