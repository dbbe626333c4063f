/*
 * Runs one repair step named by a stored plugin-config value after the user confirms a prompt,
 * then clears that value and restores LocalData.db from LocalData.db.bak when the backup exists.
 * Any exception is caught and shown in an error box.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
	public partial class ListBaseViewModel : ScreenEx
	{
		/// <summary>
		/// Being async void, no caller can await this or see its exceptions, so the catch below is
		/// the only error handling.
		/// </summary>
		private async void RepairBook()
		{
			try
			{
				// With IsShowRepairButton false the dialog is skipped and nothing runs.
				if (IsShowRepairButton && IoC.Get<IMgTip>().ShowBox("图籍维护", "请尽量在图籍维护前，先删除丢失的图籍,删除方式如下(以爬虫子名:图片源子名:图片标题-作者/页码.扩展名显示格式为例):<bk0><bk1>方案1:在图片源子名相应的数据库中删除该条数据.快捷操作方式:删除视图文件的该图片源记录.重启后生效<bk0><bk1>方案2:删除该图片的图片文件及视图文件.快捷操作方式:在大小瀑布流图片上点击shift+delete.重启后生效", "确定", "取消", null))
				{
					XElement? repairElement = await GlobalCache.LocalPluginConfig.GetElementAsync(RepairElementName);
					// A missing element gives null, which matches no step, but the cleanup below
					// still runs.
					string? szRepairElementValue = repairElement?.Value;
					if (szRepairElementValue == "LoadThumbnails")
					{
						await LoadThumbnailsAsync();
					}
					if (szRepairElementValue == "SaveSettings")
					{
						await SaveSettingsAsync();
					}
					if (szRepairElementValue == "ScanFolder")
					{
						await ScanFolderAsync();
					}
					if (szRepairElementValue == "LoadTags")
					{
						await LoadTagsAsync();
					}
					if (szRepairElementValue == "ImportPictures")
					{
						await ImportPicturesAsync();
					}
					if (szRepairElementValue == "HandleOldTagData")
					{
						await HandleOldTagData();
					}
					FileHelper.Delete(Environment.CurrentDirectory + "RepairTemp", false, false);
					// Once removed, a later call finds no value and runs no step.
					GlobalCache.LocalPluginConfig.RemoveElement(RepairElementName);
					string szBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
					string szDataFilePath = szBaseDirectory + "LocalData.db";
					string szBackupFilePath = szBaseDirectory + "LocalData.db.bak";
					// The data file is deleted only when a backup exists to replace it.
					if (File.Exists(szDataFilePath) && File.Exists(szBackupFilePath))
					{
						FileHelper.Delete(szDataFilePath, false, false);
					}
					await Task.Delay(1000);
					if (File.Exists(szBackupFilePath))
					{
						// Copy without overwrite throws if the data file still exists, so the
						// delete must come first; with no backup, the data file is kept.
						File.Copy(szBackupFilePath, szDataFilePath);
					}
				}
			}
			catch (Exception ex)
			{
				IoC.Get<IMgTip>().ShowError("报告错误" + ex?.Message, null);
			}
		}
	}
}
