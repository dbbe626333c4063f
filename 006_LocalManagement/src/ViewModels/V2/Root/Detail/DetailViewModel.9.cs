using System;
using System.IO;
using System.Linq;
using System.Windows;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
	public partial class DetailViewModel : ScreenEx
	{
		public async void ApplyCommonInfo(CommonModel info)
		{
			FileSearchState searchState = new FileSearchState();
			// The menu is hidden before any early return.
			HideFileListRightMenu(true);
			if (!SelFileItem.IsMaxFile)
			{
				return;
			}
			// Defaults to the selected file's own path. The branch below replaces it only when
			// Slot1 holds and Slot4 does not.
			searchState.Keyword = SelFileItem.Path;
			if (SingletonHolder19.Invoke(SingletonHolder19.Slot1))
			{
				if (!PermissionChecker.Invoke(Permissions.EditMaxFile, false, true, PermissionChecker.CheckSlot))
				{
					return;
				}
				if (!SingletonHolder19.Invoke(SingletonHolder19.Slot4))
				{
					string folder = await GlobalCache.GetNasResFilesCache(ResInfo, false);
					if (string.IsNullOrEmpty(folder))
					{
						return;
					}
					string[] files = Directory.GetFiles(folder, ResourceHost.StringTable.GetString(27490), SearchOption.AllDirectories);
					// If no file under the folder matches, Keyword becomes null and that null is
					// what gets passed to the writer.
					searchState.Keyword = files.FirstOrDefault(searchState.Matches);
				}
			}
			// A null Data is written as an empty string.
			FileContentWriter.Invoke(info.Data?.ToString() ?? "", searchState.Keyword, FileContentWriter.WriteSlot);
		}

		public async void OpenPanorama()
		{
			PanoramaDetailApiInfo detail = await GetPanoramaDetail(ResInfo);
			GlobalCache.OpenBrowserUrl(detail?.view_url, OpenBrowserType.OpenWithSignin);
			SingletonHolder37.Invoke(AppResources.Invoke(AppResources.MessageSlot), SingletonHolder37.Slot3);
		}

		public async void OpenFileLocation()
		{
			FileListState fileListState = new FileListState();
			HideFileListRightMenu(true);
			fileListState.FilePath = SelFileItem.Path;
			if (SingletonHolder19.Invoke(SingletonHolder19.Slot1))
			{
				if (SingletonHolder19.Invoke(SingletonHolder19.Slot4))
				{
					if (!PermissionUtil.IsCanOperate(ResInfo.DataType, OperateType.OpenFolder, true))
					{
						return;
					}
				}
				else
				{
					// This branch checks Download rather than OpenFolder, then swaps the path for
					// the first match under the cached share folder.
					if (!PermissionUtil.IsCanOperate(ResInfo.DataType, OperateType.Download, true))
					{
						return;
					}
					string folder = await GlobalCache.GetNasResFilesCache(ResInfo, false);
					if (string.IsNullOrEmpty(folder))
					{
						return;
					}
					string[] files = Directory.GetFiles(folder, ResourceHost.StringTable.GetString(27490), SearchOption.AllDirectories);
					fileListState.FilePath = files.FirstOrDefault(fileListState.MatchesFolder);
				}
			}
			System.Windows.Application.Current.Dispatcher.Invoke(new Action(fileListState.OpenFolder));
		}
	}
}
