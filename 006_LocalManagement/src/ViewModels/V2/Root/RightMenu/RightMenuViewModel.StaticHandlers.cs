/*
 * Static handlers for right-menu actions on ThingInfo resources: unpinning calls the MyAdd API and
 * then updates the item's flags and the local database, adding to the collection opens the collect
 * flow, and star rating goes through the batch-edit API. Each handler shows a center tip for its
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.ViewModels;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.Views.V2.Root.RightMenu;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 取消置顶
        /// </summary>
        /// <param name="thingInfo"></param>
        private static async void CancelSetTopRes(ThingInfo thingInfo)
        {
            if (PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.UploadMyAdd, true))
            {
                // Passing false as the last argument asks the server to remove the top flag rather
                // than set it.
                var result = await MyAddApi.GetMyAddApi().ResSetTopAsync(thingInfo.IsOnline, thingInfo.ResApiInfo.ll_id, false);

                if (result.IsOk)
                {
                    // Both the view flag and the API record are cleared, so later reads of either
                    // agree.
                    thingInfo.IsSetTop = false;
                    thingInfo.ResApiInfo.is_top = 0;
                }
                else
                {
                    GlobalInfo.Tip.ShowCenterTip(ResourcesUtil.GetValue("e6E3iT5Ux6Jo0C1vJ2Bu") + result.msg);
                    // On failure the method returns before the local database write and the
                    // success tip.
                    return;
                }

                // Only items that are local and have a source file get their ResDetailInfo cast to
                // LocalResBase and their pin timestamp emptied.
                if (thingInfo.IsLocalResAndHaveSourceFile())
                    ((LocalResBase)thingInfo.ResDetailInfo).SetTopTimestamp = "";
                var r = await MyAddDbUtil.ModifyRes(new ThingInfo[] { thingInfo });

                // The success tip appears only after the database update has been awaited.
                GlobalInfo.Tip.ShowCenterTip(ResourcesUtil.GetValue("ekWj1P5GrFsibPeZWNMx"));
            }
        }


        /// <summary>
        /// 加入到我的收藏
        /// </summary>
        /// <param name="thingInfos"></param>
        private static async void AddCollectClick(ThingInfo[] thingInfos)
        {
            // If no item is local with a source file, the method does nothing.
            if (thingInfos.Any(e => e.IsLocalResAndHaveSourceFile()))
            {
                // The collect command opens the collect dialog for the online resources.
                DoCollectRes(thingInfos);
                return;
            }

            return;
        }

        /// <summary>
        /// 获取喜爱、评星的源数据
        /// </summary>
        /// <param name="thingInfo"></param>
        /// <param name="stars"></param>
        /// <returns></returns>
        private static async Task<bool> GetStarResult(ThingInfo thingInfo,int stars)
        {
            // The star count is sent as text, so 4 becomes "4".
            var result =await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(LocalManagement.Enums.ResEditType.Star, stars.ToString(), thingInfo);
            if (result != null && result.IsOk)
            {
                return true;
            }
            else if (result != null)
            {
                GlobalInfo.Tip.ShowCenterTip($"{result.msg}！");
            }


            // A null result also yields false, but without a tip.
            return false;
        }

    }
}
