/*
 * Adds a compressed package for the clicked menu item's renderer to the current resource. After
 * closing the menu and checking the edit and company permissions, online resources have the given
 * folder scanned on a background task. Local resources instead gather the renderer's files, leave
 * out the resource's images when there is only one renderer, and compress the files through
 * NasUtil. Both paths then update the renderer whose number matches the item's position, and the
 * status message is hidden in the finally block on every exit.
 */
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using PelneZa;
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PelneZa.Enums;
using Image = System.Windows.Controls.Image;

namespace LocalManagement.ViewModels.MyAdd
{
	public partial class RightMenuViewModel : ScreenEx
	{
		public async void AddItem(CommonModel info)
		{
			IsShowMenu = false;
			if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true))
			{
				return;
			}
			if (!GlobalInfo.IsHaveCompanyPermission(Permissions.CompressPackage, false, true))
			{
				return;
			}
			// This stays empty on the online path, so failure messages and logs there carry no
			// renderer prefix.
			string text = "";
			try
			{
				if (ResInfo.IsRelated)
				{
					ShowMessage(ResourceStrings.ResourceLookup.GetResource(44470));
					return;
				}
				if (ResInfo.IsOnline)
				{
					string folderPath = info.Data.ToString();
					string folderName = info.ExtraData.ToString();
					var scan = new ClosureContext { FolderPath = folderPath, FolderName = folderName, Owner = new ExtensionFilter { Owner = new RendererModelMatcher { ViewModel = this, CurrentModel = info } } };
					await Task.Run(delegate
					{
						scan.ScanFolderForFiles();
					});
				}
				else
				{
					var matcher = new RendererModelMatcher { ViewModel = this, CurrentModel = info };
					RendererTypeInfo info2 = GlobalCache.GetRendererTypeList(DataType, true).FirstOrDefault(matcher.MatchesRendererType);
					if (info2 == null)
					{
						return;
					}
					// The renderer number is the item's 1-based position: the item at index 0 maps
					// to renderer 1, and an item missing from the list gives 0.
					int rendererNumber = CompressionItems.IndexOf(info) + 1;
					text = string.Format(ResourceStrings.ResourceLookup.GetResource(22464), rendererNumber, info2.SimpleName);
					ResInfo.ShowStatusMsg(text + ResourceStrings.ResourceLookup.GetResource(22376), null, false);
					bool num2 = ResInfo.RendererList.Count > 1;
					string resPath = ResInfo.ResPath;
					// With more than one renderer, each has its own subfolder named from its
					// number; otherwise the files sit directly in the resource path.
					string folder = ((!num2) ? resPath : Path.Combine(resPath, string.Format(ResourceStrings.ResourceLookup.GetResource(22438), rendererNumber)));
					if (!Directory.Exists(folder))
					{
						ShowMessage(ResourceStrings.ResourceLookup.GetResource(44496) + folder + ResourceStrings.ResourceLookup.GetResource(18366));
						return;
					}
					List<string> files = new List<string>();
					if (num2)
					{
						files.AddRange(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
					}
					else
					{
						// With a single renderer the files sit beside the resource's images, which are
						// left out of the package.
						var batch = new ItemBatch { SelectedImages = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).ToList() };
						CoreUtil.ForEachEx(ResInfo.ImageList, batch.RemoveImage);
						files.AddRange(batch.SelectedImages);
					}
					string fileName = folder + (ResInfo.ResDetailInfo.Id + ResourceStrings.ResourceLookup.GetResource(21924));
					var filter = new ExtensionFilter { FileName = fileName, Extensions = files, RendererNumber = rendererNumber, Owner = matcher };
					// A false result means the compression failed, so no renderer update follows.
					bool isCompressed = await NasUtil.ExecuteTask<bool>(filter.MatchesAnyExtension);
					if (!isCompressed)
					{
						ShowMessage(text + "]处理失败....");
						return;
					}
				}
				// First throws if no renderer has this number, and the catch below reports that as
				// a failure.
				RendererPath rendererPath = ResInfo.RendererList.First(x => x.Number == CompressionItems.IndexOf(info) + 1);
				await UpdateRendererValueAsync(text, rendererPath, StructType.FolderAndCompressPackage);
			}
			catch (Exception ex2)
			{
				GlobalInfo.Log.Error(text + ResourceStrings.ResourceLookup.GetResource(22540), ex2);
				ShowMessage(text + "]处理失败....");
			}
			finally
			{
				ResInfo.HideStatusMsg();
			}
		}
	}
}
