/*
 * Provides three actions for the resource detail view: opening the folder of a listed file,
 * building a FileDetailInfo record from a disk path, and removing a tag from the resource and
 * saving the new list to the server. OpenCurrentPath and GetFileInfo read only the file system.
 * RemoveTag checks permissions, changes the shared TagLst and then posts the joined list.
 */
using Caliburn.Micro;
using FirstPage.Model;
using PelneZa;
using PelneZa.Enums;
using MImageWaterfallView;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Screen
    {
        /// <summary>
        /// 打开文件位置
        /// </summary>
        public async void OpenCurrentPath(CommonModel model)
        {
            // The folder the file list was read from (InitFilePath).
            var dir = FilePaht;

            // A missing folder shows the failure tip and ends the call, so nothing is opened.
            if (!Directory.Exists(dir))
            {
                GlobalInfo.Tip.ShowDialog("打开文件位置失败");
                return;
            }

            // files[0] is passed on below, so an empty result must be caught first.
            var files = KuCommonLibrary.PathUtil.GetResPaths(DataType.File, new string[] { dir });

            if (!files.Any())
            {
                GlobalInfo.Tip.ShowDialog("打开文件位置失败");
                return;
            }

            // When model.Data is not a FileDetailInfo, an empty path is passed on.
            var path = (model.Data as FileDetailInfo)?.Path ?? "";
            IOHelper.OpenDirectory(path, files[0]);
        }

        /// <summary>
        /// 获取文件信息
        /// </summary>
        /// <param name="path">文件路径</param>
        FileDetailInfo GetFileInfo(string path)
        {
            FileDetailInfo result = new FileDetailInfo { };

            // Folders get no icon, and Path holds the parent folder rather than the folder itself.
            if (Directory.Exists(path))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                result.Path = dirInfo.Parent.FullName;
                result.Name = dirInfo.Name;
                result.Type = "文件夹";
                result.Version = "-";
                result.IsFolder = true;
                result.LastWriteTime = dirInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
                return result;
            }

            FileInfo fileInfo = new FileInfo(path);
            result.Path = fileInfo.DirectoryName;
            result.Name = fileInfo.Name;
            result.LastWriteTime = fileInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
            result.Icon = FirstPage.Util.IconHelp.GetSystemIconByPath(32, path);
            var strs = fileInfo.Name.Split('@');
            if (strs.Length == 2)
            {
                result.Type = strs.Last().Replace(fileInfo.Extension, ""); //文件类型
                result.Version = "V" + strs.First();//版本
                result.IsMaxFile = true;
            }
            else
            {
                // Otherwise Type is the text after the last dot, so "a.b.txt" gives "txt", and a
                // name with no dot gives the whole name.
                result.Type = fileInfo.Name.Split('.').Last(); //文件类型
                result.Version = "-";//版本
            }

            return result;
        }

        /// <summary>
        /// 删除标签
        /// </summary>
        /// <param name="str">标签名</param>
        public async void RemoveTag(string str)
        {
            CommonResInfo info = new CommonResInfo();
            info.TypeId = (int)ResType;
            info.ResourceId = OnlineResDetailInfo.LLID;

            // Both the resource permission check and the edit permission check must pass before
            // the tag list is touched.
            if (!PermissionHelper.CheckResPermission(info, true))
            {
                return;
            }

            if (!PermissionHelper.CheckOperatePermission(ResType, OperateType.Edit, true))
            {
                return;
            }

            // An unknown tag leaves TagLst unchanged, but the list is still posted.
            if (TagLst.Contains(str))
            {
                TagLst.Remove(str);
            }

            //标记列表(逗号分隔)
            string tagNames = string.Join(",", TagLst.Select(o => o));

            // The local tagname_list is updated only when the server reports success.
            var result = await GlobalInfo.Web.PostAsync<WebResult<object>>(RalriLia.Shared.Render.ResUrl.EditTag, new { ResID = LLID, TagNames = tagNames });

            if (result != null && result.IsOk)
            {
                OnlineResDetailInfo.tagname_list = tagNames;
            }
        }
    }
}
