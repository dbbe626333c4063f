using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Windows;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using LocalManagement.Views.V2.Root.RightMenu;
using Path = System.IO.Path;
using System.Security;
using LocalManagement.Enums;
using Microsoft.Win32;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void ModifyTags()
        {
            HideMenu(true);
            await TagViewModel.ModifyResTags(ResInfo);
        }

        /// <summary>
        /// Toggles the pin state: a pinned item is unpinned, and any other item is pinned.
        /// </summary>
        public async void SetTop()
        {
            HideMenu(true);
            if (ResInfo.IsSetTop)
            {
                CancelSetTopRes(ResInfo);
                return;
            }
            await SetTopAsync(ResInfo);
        }

        /// <summary>
        /// Runs when the menu opens. If old data is being converted or sign-in fails, it stops
        /// before the item lists are touched.
        /// </summary>
        public async void LoadResources()
        {
            if (!GetIsBusy())
            {
                LogUtil.Logger.Error(ResourceHost.StringTable.GetString(59986));
                return;
            }
            if (OldDataToNewDataTipViewModel.IsOldDataConverting(true))
            {
                return;
            }
            HideMenu(false);
            if (!await GlobalCache.EnsureLogin())
            {
                return;
            }
            // The lists and rating are reset before the selection is read, so an empty selection
            // leaves nothing from the previous opening.
            MaxVersionItems.Clear();
            RendererFolderItems.Clear();
            RendererRarItems.Clear();
            CompressionItems.Clear();
            DecompressItems.Clear();
            Stars = 0;
            // Without an image list, the menu uses the ResInfo already assigned, which must not be
            // null here.
            if (ImageListVm == null)
            {
                Stars = ResInfo.Stars;
                InitializeMenuItems();
                return;
            }
            ResInfo = null;
            ResInfos = null;
            var items = ImageListVm.Items.Where(o => o.IsSelect).ToList();
            if (!items.Any())
            {
                return;
            }
            // One selected item gets the single-item menu and its rating. Two or more go to
            // ResInfos, leaving ResInfo null and Stars at 0.
            if (items.Count == 1)
            {
                ResInfo = items.First();
                Stars = ResInfo.Stars;
                InitializeMenuItems();
                return;
            }
            ResInfos = items;
            UpdateMultipleMenuState();
        }
    }
}
