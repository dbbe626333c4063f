/*
 * Lets the user edit a downloaded resource's tags and its star rating. Both handlers first check
 * resource and edit permissions for ResType and OnlineResDetailInfo.LLID, then post the change
 * with LLID to a web endpoint and report the outcome in a centered tip. EditTags gets the new tags
 * from a selection dialog and stores them locally once the server accepts them. UpdateStars uses
 * the _skipStarsUpdate flag alongside its own rollback: when permission is refused, it restores
 * Stars and sets the flag so that the next call returns without posting.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using System.Collections.ObjectModel;
using FirstPage.Model;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Model;
using PelneZa.ViewModels;
using Microsoft.Win32;
using MImageWaterfallView;
using Newtonsoft.Json;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Screen
    {
        #region Constructor

        #endregion

        #region Method

        private async void EditTags()
        {
            var resInfo = new PelneZa.CommonResInfo();
            resInfo.TypeId = (int)ResType;
            resInfo.ResourceId = OnlineResDetailInfo.LLID;
            if (!PermissionHelper.CheckResPermission(resInfo, true)
                || !PermissionHelper.CheckOperatePermission(ResType, OperateType.Edit, true))
            {
                return;
            }

            var tagViewModel = new TagViewModel(downloadDetailResInfo.res_type, downloadDetailResInfo.tagname_list);
            // Only an explicit true result goes on; false or null leaves the tags untouched.
            bool? dialogResult = await GlobalInfo.WindowManager.ShowDialogAsync(tagViewModel, "");
            if (dialogResult != true)
            {
                return;
            }

            // Selected names become one comma-joined string, so "a" and "b" give "a,b", and no
            // selection gives an empty string.
            string tags = string.Join(",", tagViewModel.GetSelectedItems().Select(tag => tag.Name));
            var result = await GlobalInfo.Web.PostAsync<WebResult<object>>(RalriLia.Shared.Render.ResUrl.EditTag, new { llid = LLID, tagname_list = tags });
            if (result == null || !result.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip("Failed to save the tags.");
                return;
            }

            // The local copy changes only after the server accepts the change; an empty string
            // keeps the previous TagLst items.
            downloadDetailResInfo.tagname_list = tags;
            if (!string.IsNullOrEmpty(tags))
            {
                // StringSplitOptions.None keeps empty entries, so "a,,b" yields three items.
                TagLst = new ObservableCollection<string>(tags.Split(new[] { "," }, StringSplitOptions.None));
            }

            GlobalInfo.Tip.ShowCenterTip("The tags have been saved.");
        }

        private async void UpdateStars()
        {
            if (_skipStarsUpdate)
            {
                // The flag is cleared here, so it skips exactly one call.
                _skipStarsUpdate = false;
                return;
            }

            var resInfo = new PelneZa.CommonResInfo();
            resInfo.TypeId = (int)ResType;
            resInfo.ResourceId = OnlineResDetailInfo.LLID;
            if (!PermissionHelper.CheckResPermission(resInfo, true)
                || !PermissionHelper.CheckOperatePermission(ResType, OperateType.Edit, true))
            {
                // The flag is set before Stars is reset to the stored star_level, so the call that
                // follows is skipped.
                _skipStarsUpdate = true;
                Stars = downloadDetailResInfo.star_level;
                return;
            }

            var result = await GlobalInfo.Web.PostAsync<WebResult<object>>(RalriLia.Shared.Render.ResUrl.EditTag, new { llid = LLID, star_level = Stars });
            if (result == null)
            {
                // A null response returns without showing any tip.
                return;
            }

            if (result.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip("The rating has been saved.");
            }
            else
            {
                GlobalInfo.Tip.ShowCenterTip("Failed to save the rating.");
            }
        }

        #endregion
    }
}
