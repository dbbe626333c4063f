/*
 * Handles actions from the right-hand resource menu: closing it to edit tags, rebuilding its item
 * lists for the current selection, and switching a resource's pinned-top state.
 * UpdateMenuThingList uses ResInfo alone when there is no list view model, otherwise the list's
 * selected items, choosing single or multiple menu state by their count.
 */
using System;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Controls;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Filter;
using LocalManagement.ViewModels.MyAdd.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private async void BoxContainer_MouseLeftButtonDown()
        {
            IsShowMenu = false;
            await TagViewModel.ModifyResTags(ResInfo);
        }

        public async void UpdateMenuThingList()
        {
            if (!GetMenuVisible())
            {
                MessageBox.Show(WindowUtil.GetMainWindow(), ResourceStrings.ResourceLookup.GetResource(45152), null);
                return;
            }

            if (OldDataToNewDataTipViewModel.IsOldDataConverting(true))
            {
                return;
            }

            HideMenu();
            if (!await GlobalCache.EnsureLogin())
            {
                return;
            }

            // Lists and Stars are reset before any branch, so entries from an earlier selection
            // never remain.
            MaxVersionItems.Clear();
            RendererFolderItems.Clear();
            RendererRarItems.Clear();
            CompressionItems.Clear();
            DecompressItems.Clear();
            Stars = 0;
            if (MyAddListVm == null)
            {
                Stars = ResInfo.Stars;
                ApplyResourceMenuState();
                return;
            }

            // Cleared first, so with nothing selected both stay null.
            ResInfo = null;
            ResInfos = null;
            var bak = MyAddListVm.Items.Where(item => item.IsSelected).ToList();
            if (!bak.Any())
            {
                return;
            }

            // For example, one selected item sets ResInfo and its Stars, while three set only
            // ResInfos and leave ResInfo null.
            if (bak.Count == 1)
            {
                ResInfo = bak.First();
                Stars = ResInfo.Stars;
                ApplyResourceMenuState();
                return;
            }

            ResInfos = bak;
            ApplyMultipleMenuState();
        }

        private async void BtnSetTopRes()
        {
            IsShowMenu = false;
            // Works as a toggle: a pinned resource is unpinned, any other is pinned.
            if (ResInfo.IsSetTop)
            {
                DoCancelSetTopRes(ResInfo);
            }
            else
            {
                await DoSetTopRes(ResInfo);
            }
        }
    }
}
