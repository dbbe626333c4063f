/*
 * Sets up the image list view model the first time its view loads. It attaches the view and its
 * keyboard shortcuts, builds the two right-click menus, and loads data from the search info stored
 * on the root content. It then shows the repair button only if the plugin config has that element.
 * LoadAllPageData pages through the remaining results.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Controls;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using LocalManagement.Enums;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Views.V2.Root.ImageListContent;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    public partial class ImageViewModel : List.OnlineResFunction
    {
        public async void LoadAllPageData()
        {
            // Each pass requests the next page, and the loop stops only once a load sets
            // IsDataEnd.
            while (!ListFilterInfo.IsDataEnd)
            {
                // The index is raised before loading, so the first request is the page after the
                // current one.
                ListFilterInfo.PageIndex++;

                await LoadFilteredListAsync(ListFilterInfo);
            }
        }

        public async void Init(bool isFirstLoadView, object view)
        {
            // The base handler runs on every load, including loads after the first.
            base.OnViewLoadedEx(isFirstLoadView, view);

            if (isFirstLoadView)
            {
                SetImageView((ImageView)view);

                GetImageView().KeyDown += new NewShortcutKeyUtil().ImageList_KeyDown;

                // No view hosts the menus, so their items are built here rather than on a view
                // load.
                RightMenuViewModel = new RightMenuViewModel(DataType, this, null);
                RightMenuViewModel.LoadData();

                CollectRightMenuViewModel = new CollectRightMenuViewModel(DataType, this);
                CollectRightMenuViewModel.LoadData();

                var requestInfo = (SearchResInfo)((DataTypeContent)GetContentViewModel().Root).FirstPageSearchInfo;

                if (requestInfo != null)
                {
                    // Search-type requests skip the load here.
                    if (requestInfo.LocalPageType != LocalPageType.Search)
                    {
                        LoadViewData(false, requestInfo.keyword, requestInfo.ImgUrl, null);
                    }
                }
                else
                {
                    // With no stored request, the view loads with no keyword or image URL.
                    LoadViewData(false, null, null, null);
                }

                var xml = await GlobalCache.LocalPluginConfig.GetElementAsync(RepairElementName);

                IsShowRepairButton = xml != null;
            }
        }
    }
}
