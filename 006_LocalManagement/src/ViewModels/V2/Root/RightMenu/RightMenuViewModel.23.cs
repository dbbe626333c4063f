using System;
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
            // The menu is hidden before any check or await, so it closes even when nothing is
            // selected or permission is refused.
            HideMenu(true);
            if (this.huNh8vsQAa(false, out var selectedThings))
            {
                bool isChanged = (await SelectMyAddClassifyViewModel.OpenClassifyView(selectedThings, DataType.Image)).Item1;
                // Only the first tuple item is read; the list refreshes only when the classify
                // view reports a change.
                if (isChanged)
                {
                    DataTypeContent contentPanel = GlobalCache.GetDataTypeContentPanel(this.DataType);
                    // No panel may be cached for this data type, in which case the refresh is
                    // skipped.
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
                // editUrl is null when the detail lookup returns null.
                string editUrl = (await DetailViewModel.GetPanoramaDetail(this.ResInfo))?.edit_url;
                GlobalCache.OpenBrowserUrl(editUrl, OpenBrowserType.OpenWithSignin);
                SingletonHolder37.EaNHcWW6x(AppResources.EaNHcWW6x(AppResources.djQSvceNUw), SingletonHolder37.Slot3);
            }
        }

        private async void MenuBatchModifyResTagsClick()
        {
            HideMenu(true);
            await TagViewModel.BatchModifyResTags(this.DataType, this.ResInfos);
        }

        private async void MenuBatchModifyResStyleClick()
        {
            HideMenu(true);
            if (this.huNh8vsQAa(false, out var selectedThings))
            {
                await StyleViewModel.OpenStyleView(selectedThings, this.DataType, -1);
            }
        }
    }
}
