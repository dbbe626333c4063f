/*
 * Handles three detail-panel actions for the selected resource: opening a file in an external
 * program, opening a panorama link, and showing a file in Explorer. For enterprise users on
 * network storage, both file actions get a local cache folder from GetNasResFilesCache and search
 * it recursively with a string-table pattern. They then keep the first file whose name matches the
 * selected item's name, ignoring case. Small state classes carry that path into the match check
 * and the final launch.
 */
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
		/// <summary>
		/// Opens only max files; enterprise users also need EditMaxFile permission. The program
		/// path comes from info.Data.
		/// </summary>
		public async void ApplyCommonInfo(CommonModel info)
		{
			FileSearchState searchState = new FileSearchState();
			HideFileListRightMenu(true);
			if (!SelFileItem.IsMaxFile)
			{
				return;
			}
			// Defaults to the selected file's own path. The branch below replaces it only for an
			// enterprise user on network storage.
			searchState.Keyword = SelFileItem.Path;
			if (GlobalCache.IsEnterprise)
			{
				if (!GlobalCache.CheckPermission(Permissions.EditMaxFile, false, true))
				{
					return;
				}
				if (GlobalCache.IsNasMode)
				{
					string folder = await GlobalCache.GetNasResFilesCache(ResInfo, false);
					if (string.IsNullOrEmpty(folder))
					{
						return;
					}
					string[] files = Directory.GetFiles(folder, ResourceHost.StringTable.GetString(27490), SearchOption.AllDirectories);
					// If no cached file matches, Keyword becomes null and the program starts with
					// no file argument.
					searchState.Keyword = files.FirstOrDefault(searchState.Matches);
				}
			}
			System.Diagnostics.Process.Start(info.Data?.ToString() ?? "", searchState.Keyword == null ? null : "\"" + searchState.Keyword + "\"");
		}

		public async void OpenPanorama()
		{
			// When detail is null, a null URL is passed and the message still shows.
			PanoramaDetailApiInfo detail = await GetPanoramaDetail(ResInfo);
			GlobalCache.OpenBrowserUrl(detail?.view_url, OpenBrowserType.OpenWithSignin);
			MessageBox.Show(LocalManagement.ViewModels.MyAdd.ResourceLookup.PanoramaOpened);
		}

		public async void OpenFileLocation()
		{
			FileListState fileListState = new FileListState();
			HideFileListRightMenu(true);
			fileListState.FilePath = SelFileItem.Path;
			// Outside network mode this needs OpenFolder permission; network mode checks Download
			// permission before fetching the cache folder.
			if (GlobalCache.IsEnterprise)
			{
				if (!GlobalCache.IsNasMode)
				{
					if (!PermissionUtil.IsCanOperate(ResInfo.DataType, OperateType.OpenFolder, true))
					{
						return;
					}
				}
				else
				{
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
			// Runs on the UI dispatcher; nothing opens if no cached file matched.
			System.Windows.Application.Current.Dispatcher.Invoke(new Action(fileListState.OpenFolder));
		}

		/// <summary>
		/// 用外部程序打开的文件（在网络存储上按文件名查找）
		/// </summary>
		private sealed class FileSearchState
		{
			public string Keyword;

			public bool Matches(string file)
			{
				// Only file names are compared, so "sub\\Plan.dat" matches Keyword
				// "D:\\x\\plan.DAT" in any subfolder.
				return string.Equals(Path.GetFileName(file), Path.GetFileName(Keyword), StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// 在资源管理器中选中的文件（在网络存储上按文件名查找）
		/// </summary>
		private sealed class FileListState
		{
			public string FilePath;

			public bool MatchesFolder(string file)
			{
				return string.Equals(Path.GetFileName(file), Path.GetFileName(FilePath), StringComparison.OrdinalIgnoreCase);
			}

			public void OpenFolder()
			{
				if (string.IsNullOrEmpty(FilePath))
				{
					return;
				}
				// "/select," opens the containing folder with the file highlighted.
				System.Diagnostics.Process.Start("explorer", "/select,\"" + FilePath + "\"");
			}
		}
	}
}
