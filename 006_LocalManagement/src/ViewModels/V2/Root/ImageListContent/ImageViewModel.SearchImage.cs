/*
 * Routes an image list request: the menus and no-data tip are cleared first, then the search
 * utility decides between a queued load and a search-image tip.
 */
using System;
using System.Threading.Tasks;
using LocalManagement.ViewModels.V2.Root.MessageTip;
using LocalManagement.Services;
using LocalManagement.Utils;
using LocalManagement.Models.Api;
using Newtonsoft.Json;
using LocalManagement.Enums;
using LocalManagement.Models;
using PelneZa;
using DownloadManagement.Model;
using LocalManagement.Utils.Api;
using LocalManagement.Const;
using LocalManagement.Planty.Extend;
using LocalManagement.Utils.Debug;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using LocalManagement.CustomError.Api;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
using LocalManagement.Utils.SearchImage;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    /// <summary>
    /// 图片列表vm
    /// </summary>
    public partial class ImageViewModel : OnlineResFunction
    {
        public async Task HandleList(ListParamInfo listParam) {
            //隐藏右键菜单
            RightMenuViewModel?.HideMenu(false);
            CollectRightMenuViewModel?.HideMenu(false);
            //不管什么情况都隐藏图片加载提示
            NoDataTipViewModel.HideTip();
            // A true result queues RunLoadAsync through taskStack and returns, skipping the tip
            // branch below.
            if (await new SearchImageUtil().HandleSearchImage(listParam)) {
                await taskStack.Do(() => RunLoadAsync(listParam));
                return;
            }
            // On a false result with a non-empty search keyword, the request becomes the current
            // filter and the tip is shown; otherwise the filter is left as it was and the tip
            // stays hidden.
            if (!listParam.SearchImage.IsNullOrEmpty()) {
                //赋值当前搜索关键词
                ListFilterInfo = listParam;
                NoDataTipViewModel.ShowTip(Enums.ListSearchType.SearchImage);
            }
        }
    }
}
