using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// The list member RequestListAsync calls, which only the piece kept out (MyAddListViewModel.OnlineState,
    /// whose online-status query runs on another product's API) did the work of.
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 显示列表项：本页本地资源的默认封面、添加时间、最大版本和全景
        /// </summary>
        private async Task ShowItems(List<ThingInfo> items, bool isFirstPage)
        {
            try
            {
                var taskToken = isFirstPage ? Guid.NewGuid().ToString() : PanoramaUtil.PanoramaTaskToken;
                PanoramaUtil.PanoramaTaskToken = taskToken;
                foreach (var it in items)
                {
                    var resApiInfo = it.ResApiInfo;
                    if (it.IsOnline)
                        continue;

                    it.IsShowDefaultCover = await GlobalCache.PictureIsDefaultCover(resApiInfo.res_img_flow);
                    it.ResAddDate = new DateTime(resApiInfo.local_add_time).ToString("yyyy-MM-dd HH:mm");

                    if (string.IsNullOrEmpty(resApiInfo.local_res_id))
                        continue;

                    if (loadedData.Item2.ContainsKey(resApiInfo.local_res_id))
                    {
                        it.RefreshMaxInfo();
                        //处理全景相关逻辑
                        PanoramaUtil.HandlePanorama(it, taskToken);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
            }
        }
    }
}
