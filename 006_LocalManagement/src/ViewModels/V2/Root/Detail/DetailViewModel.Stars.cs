/*
 * Handles two actions on the current resource in the detail panel: opening the large view and
 * setting its star rating. The large-view handler switches the page to Large when the resource is
 * already often-use; otherwise it marks the resource through its data type's image list view model
 * and updates the button text. The star handler updates the bound count at once, optionally saves
 * it, then refreshes the star label and summary.
 */
using PelneZa;
using PelneZa.Enums;
using PelneZa.Extensions;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using LocalManagement.Views.V2.Root.RightMenu;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    /// <summary>
    /// 大图展示
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 处理大图展示
        /// </summary>
        private async void HandleLargeAsync()
        {
            // Only resources already marked often-use switch to the large page; any other resource
            // is marked as often-use instead.
            if (ResInfo.IsOftenUse)
            {
                GlobalInfo.Service.Invoke("SetLocalPageType", ResInfo.DataType, LocalPageType.Large, null, null);
                return;
            }

            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo10);
            //获取数据内容
            var dataTypeContent = (DataTypeContent)GlobalCache.GetDataTypeContentPanel(ResInfo.DataType);
            // Without a panel for this data type there is no view model to mark the resource, so
            // the action is ignored.
            if (dataTypeContent == null)
                return;

            await dataTypeContent
                        .ImageListContent
                        .ImageViewModel
                        .SettingOftenUseToRes(ResInfo, false);
            // The flag is read again after the await, so the label changes only if marking
            // actually set it.
            if (ResInfo.IsOftenUse)
                OftenUseBtnText = GlobalCache.IsEnterprise ? ResourceHost.StringTable.Get(62902) : ResourceHost.StringTable.Get(62934);
        }

        /// <summary>
        /// 设置星级(1-5)
        /// </summary>
        /// <param name="isEdit"></param>
        /// <param name="value"></param>
        public async void SetStars(bool isEdit, int value)
        {
            if (ResInfo == null) return;
            //设为打分前的值
            int sv = starCount;

            // The previous count was read before this Set, so a failed save restores the old
            // rating.
            Set(ref this.starCount, value, nameof(StarCount));
            if (isEdit)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo7);
                // A failed save recurses with isEdit false, which restores the old value and label
                // without saving again; for example, a failed change from 3 to 5 sets the count
                // back to 3.
                if (!(await RightMenuViewModel.DoSetStar(ResInfo, value)))
                {
                    //失败，打分恢复
                    SetStars(false, sv);
                    return;
                }
                // The cached API info is changed only after DoSetStar reports success.
                GetPullResApiInfo().star_level = value;
            }
            var item = StarItems.FirstOrDefault(e => e.Id == value);
            string starText = item?.Name;
            // If no star item matches the value, or its name is empty, the previous label stays,
            // but the summary is still rebuilt.
            if (!string.IsNullOrEmpty(starText))
            {
                StarText = starText;
            }
            BuildResInfoSummary();
        }
    }
}
