/*
 * Adds two menu commands: each first closes the menu, then opens either a style editor for the
 * filtered resources or a batch tag editor for ResInfos.
 */
using System;
using System.Collections.Generic;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.ViewModels.MyAdd
{
	public partial class RightMenuViewModel : ScreenEx
	{
		private static class BrowserLauncher
		{
			internal static void OpenUrl(object url)
			{
				// The cast throws InvalidCastException for a non-string argument.
				GlobalCache.OpenBrowserUrl((string)url);
			}
		}

		public async void EditStyle()
		{
			HideMenu();
			if (!TryGetFilteredRes(false, out List<ThingInfo> list))
			{
				return;
			}
			await StyleViewModel.OpenStyleView(list, DataType, -1);
		}

		public async void EditTags()
		{
			HideMenu();
			// Uses ResInfos directly, without the filtering EditStyle applies.
			await TagViewModel.BatchModifyResTags(DataType, ResInfos);
		}
	}
}
