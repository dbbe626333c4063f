/*
 * Sets the star level shown for the current resource and, when editing, sends it through
 * RightMenuViewModel.DoSetStar, restoring the previous level on failure.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using System;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 详情视图模型
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        #region Private



        /// <summary>
        /// 设置标星通过API更新
        /// </summary>
        /// <param name="value">值，星的等级</param>
        /// <param name="isEdit">是否为编辑状态</param>
        public async void SetStars(bool isEdit, int value)
        {
            if (ResInfo is null)
            {
                return;
            }
            // Saved so a failed update can restore the level shown before this call.
            var backValue = starCount;
            Set(ref starCount, value, ResourceStrings.ResourceLookup.GetResource(42882));
            if (!isEdit)
            {
                return;
            }
            // On a false result, SetStars re-enters with isEdit false, so the rollback only resets
            // starCount and sends no second request.
            if (await RightMenuViewModel.DoSetStar(ResInfo, value) is false)
            {
                //失败了，这是回退
                SetStars(false, backValue);
                return;
            }
            //成功了，修改源
            ResApiInfo.star_level = value;
        }

        #endregion

    }
}
