/*
 * Sets a resource's star rating, first on the server and then locally. After the permission check,
 * the server update runs first. Only if it succeeds are the model's rating, its API record and,
 * for local resources with a source file, the detail record and database row changed to match.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel
    {
        /// <summary>
        /// 设置评分
        /// </summary>
        private static async Task<bool> SetStarAsync(ThingInfo thingInfo, int stars)
        {
            //无操作权限
            if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.SetTop, true))
            {
                return false;
            }

            #region 服务器

            //服务器保存
            var res = await MyAddApi.GetMyAddApi().BatchSetResInfoAsync(ResEditType.Star,
                stars.ToString(), thingInfo);
            // A failed server call returns false before any local field is touched, so the local
            // rating never changes ahead of the server.
            if (!res.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip($"评分失败：{res.msg}");
                return false;
            }

            //状态
            #region 修改状态
            thingInfo.Stars = stars;
            thingInfo.ResApiInfo.star_level = stars;
            // The detail record and the database are updated only for local resources that have a
            // source file.
            if (thingInfo.IsLocalResAndHaveSourceFile())
            {
                thingInfo.ResDetailInfo.Stars = stars;
                var ressss = await MyAddDbUtil.ModifyRes(thingInfo);//修改数据
            }
            #endregion
            #endregion

            return true;
        }
    }
}
