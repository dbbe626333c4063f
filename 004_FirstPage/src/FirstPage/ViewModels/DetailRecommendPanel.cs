/*
 * Supplies the image list for one comic's recommend panel, passing its search info to the base
 * panel with a true flag and fetching each page through the shared recommend service.
 */
using PelneZa.Download;
using PelneZa.Models;
using PelneZa.ViewModels;
using System;
using System.Threading.Tasks;

namespace FirstPage.ViewModels
{
    /// <summary>
    ///  属于某部漫画的图片列表的, 具体实现类.
    /// </summary>
    public class DetailRecommendPanel : ImagePanelViewModel
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="searchInfo"></param>
        public DetailRecommendPanel(SearchResInfo searchInfo) : base(searchInfo, true)
        {

        }


        public async override Task<ResLstDto> GetPageLst()
        {
            // Before the extra data is loaded, it requests the full recommend list; after that, it
            // requests the list that will be shown.
            if (!SearchInfo.Extra.IsLoaded)
                return await DetailRecommendService.Instance.GetRecommendLst(SearchInfo);

            return await DetailRecommendService.Instance.GetRecommendLstWillShow(SearchInfo);
        }
    }
}
