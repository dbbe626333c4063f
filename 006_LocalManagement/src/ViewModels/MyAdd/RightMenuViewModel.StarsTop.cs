/*
 * Updates an item's star rating and clears its pinned-to-top state. Both methods check change
 * permission, call the remote API, and only on success copy the new value into the in-memory item
 * and, for local items with a source file, into the local database; on failure they show the
 * server message.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Filter;
using System;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel: ScreenEx
    {
        public async Task<bool> RangeRatingResAsync(ThingInfo thingInfo,int stars)
        {
            // Returns false without calling the API when the user may not change this data type.
            if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.Change, true)) return false;
            var ret = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(ResEditType.Star, stars.ToString(), thingInfo);//批量设置资源信息
            if (ret.IsOk)
            {
                thingInfo.Stars = stars;
                thingInfo.ResApiInfo.star_level = stars;
                HabitViewModel fvm = new HabitViewModel(thingInfo.DataType);
                // Stars show only when the display settings for this data type allow them and the
                // rating is above zero, so a rating of 0 hides them.
                thingInfo.IsShowStars = fvm.IsShowStar && stars > 0;
                if (thingInfo.IsLocalResAndHaveSourceFile())
                {
                    thingInfo.ResDetailInfo.Stars = stars;
                    await MyAddDbUtil.ModifyRes(thingInfo);
                }
                return true;
            }
            else
            {
                GlobalInfo.Tip.ShowCenterTip(ret.msg);
                return false;
            }
        }
        public  async void SetTopRes(ThingInfo thingInfo)
        {
            if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.Change, true)) return;
            // Passing false asks the server to clear the top state, matching the flags reset
            // below; because the method is async void, callers cannot await it or see whether it
            // worked.
            WebResult ret = await MyAddApi.GetMyAddApi().ResSetTopAsync(thingInfo.IsOnline, thingInfo.ResApiInfo.ll_id, false);
            if (ret.IsOk)
            {
                thingInfo.IsSetTop = false;
                var resApiInfo = thingInfo.ResApiInfo;
                resApiInfo.is_top = 0;
                if (thingInfo.IsLocalResAndHaveSourceFile())
                {
                    // Clearing the timestamp keeps the stored record in line with is_top being 0.
                    thingInfo.ResDetailInfo.SetTopTimestamp = "";
                    await MyAddDbUtil.ModifyRes(thingInfo);
                }
            }
            else
            {
                GlobalInfo.Tip.ShowCenterTip(ret.msg);
            }
        }
    }
}
