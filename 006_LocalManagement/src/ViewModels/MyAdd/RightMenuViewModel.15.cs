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
		/// <summary>
		/// Context-menu handler: after the rights checks it packs the files of the selected
		/// renderer entry and records folder and package on it. Being async void, exceptions past
		/// the catch would not reach a caller, so every failure is handled here.
		/// </summary>
		public async void AddItem(CommonModel info)
		{
			IsShowMenu = false;
			// The edit check runs before the compress-package permission. Either failure ends the
			// action silently, before any status message appears.
			if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true))
			{
				return;
			}
			if (!GlobalInfo.IsHaveCompanyPermission(Permissions.CompressPackage, false, true))
			{
				return;
			}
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
					await Task.Run(delegate
					{
						ScanFolderForFiles(folderPath, folderName);
					});
				}
				else
				{
					RendererTypeInfo info2 = GlobalCache.GetRendererTypeList(DataType, true).FirstOrDefault((RendererTypeInfo e) => e.Code == info.Code);
					if (info2 == null)
					{
						return;
					}
					// CompressionItems is zero-based, so the first item gives rendererNumber 1. If
					// info is not in the list, IndexOf returns -1 and the number becomes 0.
					int rendererNumber = CompressionItems.IndexOf(info) + 1;
					text = StringHelper.ForwardNumberedFormatting(ResourceStrings.ResourceLookup.GetResource(22464), (object)rendererNumber, info2.SimpleName);
					ResInfo.ShowStatusMsg(text + ResourceStrings.ResourceLookup.GetResource(22376), null, false);
					// A per-renderer subfolder is used only when there is more than one renderer.
					// A single renderer works directly in ResPath.
					bool num2 = ResInfo.RendererList.Count > 1;
					string resPath = ResInfo.ResPath;
					string folder = ((!num2) ? resPath : (resPath + StringHelper.ForwardNumberedFormatting("解压完成！切换序列：[0]", (object)rendererNumber)));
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
						List<string> selectedImages = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).ToList();
						ResInfo.ImageList.ForEachEx(delegate(LocalResImg x)
						{
							selectedImages.AddRange(x.ImageList.Select((DownloadFileInfo y) => y.FileAbsolutePath));
						});
						files.AddRange(selectedImages);
					}
					string fileName = folder + (ResInfo.ResDetailInfo.Id + ResourceStrings.ResourceLookup.GetResource(21924));
					// If the scanned folder is empty, files[0] throws and the catch reports the
					// failure.
					bool isCompressed = await NasUtil.ExecuteTask<bool>(() => ResInfo.TryGetCompress(Path.Combine(ResInfo.ResPath, files[0])).IsCompress);
					if (!isCompressed)
					{
						ShowMessage(text + "]处理失败....");
						return;
					}
				}
				// First throws when no entry has this code. The catch turns that into the same
				// failure message.
				RendererPath rendererPath = ResInfo.RendererList.First((RendererPath x) => x.Type == (short)info.Code);
				await UpdateRendererValueAsync(text, rendererPath, StructType.FolderAndCompressPackage);
			}
			catch (Exception ex2)
			{
				LogHelper.WriteException(MethodBase.GetCurrentMethod(), text + ResourceStrings.ResourceLookup.GetResource(22540), ex2);
				ShowMessage(text + "]处理失败....");
			}
			finally
			{
				// Runs on every exit, including the early returns after the status message was
				// shown.
				ResInfo.HideStatusMsg();
			}
		}
	}
}
