/*
 * Pins a resource to the top of its list, if the user has permission. The server sets the top flag
 * and a snack message reports the result. On success, the in-memory flags and the local database
 * timestamp are updated, and the item moves to the front of its data type's image list.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel
    {
        /// <summary>
        /// 资源置顶
        /// </summary>
        /// <param name="thingInfo"></param>
        /// <returns>成功状态</returns>
        private async Task<bool> SetTopAsync(ThingInfo thingInfo)
        {
            //非权限状态
            if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.SetTop, true))
            {
                return false;
            }
            #region 服务端置顶
            var setTopRes = await MyAddApi.GetMyAddApi().ResSetTopAsync(thingInfo.IsOnline, thingInfo.ResApiInfo.ll_id, true);
            //修改失败
            if (!setTopRes.IsOk)
            {
                ShowSnackMsg($"置顶失败：{setTopRes.msg}");
                return false;
            }
            ShowSnackMsg($"置顶成功");
            #endregion
            #region 更新本地状态，数据库，列表位置

            thingInfo.IsSetTop = true;
            thingInfo.ResApiInfo.is_top = 1;
            if (thingInfo.IsLocalResAndHaveSourceFile())
            {
                // Current UTC time as milliseconds since the Unix epoch, as a string; the long
                // cast drops fractions, so 1.5 seconds past the epoch gives "1500".
                var time = ((long)TimeZoneInfo.ConvertTimeToUtc(DateTime.Now, TimeZoneInfo.Local).Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString();//当前时间戳
                thingInfo.ResDetailInfo.SetTopTimestamp = time;

                var ret = await MyAddDbUtil.ModifyRes(thingInfo);
            }
            // The null-conditional chain yields null when the data type has no panel or image
            // list, and then no reordering happens.
            ImageViewModel imgVm = GlobalCache.GetDataTypeContentPanel(thingInfo.DataType)?.ImageListContent?.ImageViewModel;
            if (imgVm != null)
            {
                #region 置顶
                if (imgVm.Items.Contains(thingInfo))
                {
                    // Removing and then inserting at index 0 moves the item to the front without
                    // duplicating it; an item not already in the list is never added.
                    imgVm.Items.Remove(thingInfo);
                    imgVm.Items.Insert(0, thingInfo);
                }
                #endregion
            }
            #endregion
            return true;
        }
    }
}
