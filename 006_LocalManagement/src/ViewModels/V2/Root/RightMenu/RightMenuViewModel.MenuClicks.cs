/*
 * Handlers for the right-click menu's items, each of which closes the menu first and then acts on
 * the selected resources. The classify and style actions narrow the selection to local items
 * through TryGetFilteredRes, which shows a tip and stops the action when none remain. A confirmed
 * classify change refreshes the content panel for the menu's data type.
 */
using System;
using System.Linq;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using LocalManagement.ViewModels.V2.Root.Detail;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private async void MenuMyClassifyClick()
        {
            HideMenu(true);
            if (this.TryGetFilteredRes(false, out var selectedThings))
            {
                // First() has an item to return because TryGetFilteredRes returns true only for a
                // non-empty list; Item1 of the result reports whether the classification changed.
                bool isChanged = (await SelectMyAddClassifyViewModel.OpenClassifyView(selectedThings, selectedThings.First().DataType)).Item1;
                if (isChanged)
                {
                    DataTypeContent contentPanel = GlobalCache.GetDataTypeContentPanel(this.DataType);
                    if (contentPanel != null)
                    {
                        contentPanel.Refresh(true, true);
                    }
                }
            }
        }

        private async void MenuOpenUrlClick()
        {
            HideMenu(true);
            if (PermissionUtil.IsCanOperate(this.DataType, OperateType.Modify, true))
            {
                // editUrl is null when the detail lookup returns null, and that value is still
                // passed to OpenBrowserUrl.
                string editUrl = (await DetailViewModel.GetPanoramaDetail(this.ResInfo))?.edit_url;
                GlobalCache.OpenBrowserUrl(editUrl, OpenBrowserType.OpenWithSignin);
            }
        }

        /// <summary>
        /// 按在线状态筛选所选资源 (the selection, or the one item the menu was opened on); false,
        /// with a tip, when none matches.
        /// </summary>
        private bool TryGetFilteredRes(bool isOnline, out System.Collections.Generic.List<ThingInfo> infos)
        {
            // An empty but non-null ResInfos is used as is and does not fall back to ResInfo; with
            // both null, the empty list leads to the tip.
            infos = (ResInfos ?? (ResInfo == null ? new System.Collections.Generic.List<ThingInfo>() : new System.Collections.Generic.List<ThingInfo> { ResInfo }))
                .Where(m => m.IsOnline == isOnline).ToList();
            if (!infos.Any())
            {
                GlobalInfo.Tip.ShowCenterTip($"所选{(isOnline ? "在线资源" : "本地资源")}暂不支持该操作");
                return false;
            }
            return true;
        }

        private async void MenuBatchModifyResTagsClick()
        {
            HideMenu(true);
            // The whole ResInfos selection, online items included, is passed on without filtering
            // here.
            await TagViewModel.BatchModifyResTags(this.DataType, this.ResInfos);
        }

        private async void MenuBatchModifyResStyleClick()
        {
            HideMenu(true);
            if (this.TryGetFilteredRes(false, out var selectedThings))
            {
                await StyleViewModel.OpenStyleView(selectedThings, this.DataType, -1);
            }
        }
    }
}
