/*
 * Adds two right-menu actions to this partial view model. Show fills a DataTypeDropContext with a
 * source path, a resource path and a target file, then copies the dropped path on the UI thread.
 * The resource path comes from the NAS cache when NAS is in use and online. The target file comes
 * from another data type, and the user picks one when there are several. DoSetStarFunc saves the
 * current star rating and puts the shown value back if saving fails.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Extention;
using PelneZa.Rpc;
using LiuYunKuLocalTask.TaskManagement.BatchTask.Table;
using LiuYunKuRemoteTask;
using LiuYunKuRemoteTask.TaskManagement.BatchTask;
using LocalManagement.Control.Root;
using LocalManagement.Control.Root.Service.TagLogic;
using LocalManagement.Models;
using LocalManagement.Rpc;
using LocalManagement.Tag;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.LeftMenu;
using LocalManagement.ViewModels.V2.Root.MiddleContent;
using LocalManagement.ViewModels.V2.Root.TopMenu;
using LocalManagement.Views.V2.Root;
using LocalManagement.Views.V2.Root.RightMenu;
using LocalManagement.Views.V2.Root.RightMenu.MenuElement;
using Microsoft.Xaml.Behaviors.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void Show(CommonModel info)
        {
            var context = new DataTypeDropContext();
            context.Owner = this;

            // The menu is hidden before the permission check, so it closes even when access is
            // denied.
            HideMenu(true);
            if (!PermissionUtil.CheckPermission(Permissions.OpenMaxWithModel, false, true))
            {
                return;
            }

            // A null Data gives an empty source path instead of failing.
            context.SourcePath = info.Data?.ToString() ?? "";
            context.ResPath = ResInfo.ResPath;
            context.TargetPath = "";

            if (GlobalCache.IsUseNas && !GlobalCache.IsNasOffline)
            {
                string res_path = await GlobalCache.GetNasResFilesCache(ResInfo, false);
                // An empty cache result ends the action with no message.
                if (string.IsNullOrEmpty(res_path))
                {
                    return;
                }
                context.ResPath = res_path;
            }

            if (ResInfo.IsOnline)
            {
                // Online resources skip the selection window and take the first matching file
                // directly.
                context.TargetPath = NasUtil.Execute(context.GetFirstDataTypeFile);
            }
            else
            {
                Dictionary<string, string> dic_from_other_dataType_res;
                if (ResInfo.IsRelated)
                {
                    dic_from_other_dataType_res = ResDragDropUtil.GetDataTypeFilesByRelatedRes(ResInfo);
                }
                else
                {
                    dic_from_other_dataType_res = NasUtil.Execute(context.GetDataTypeFiles);
                }

                // With no candidate files the action stops silently, unlike the empty-target case
                // below, which shows a message.
                if (!dic_from_other_dataType_res.Any())
                {
                    return;
                }

                if (dic_from_other_dataType_res.Count > 1)
                {
                    var selection = new CommonModelSelection();
                    selection.Items = await ResDragDropUtil.ShowSelectDataTypeFilesWindow(DataType, dic_from_other_dataType_res);
                    // A null result means the selection window gave nothing back, so nothing is
                    // copied.
                    if (selection.Items == null)
                    {
                        return;
                    }

                    // For 群图 the target is taken from the selection's first item name instead of
                    // the first item's Data.
                    if (ResInfo.DataType != DataType.群图)
                    {
                        context.TargetPath = selection.Items.FirstOrDefault()?.Data.ToString();
                    }
                    else
                    {
                        context.TargetPath = NasUtil.Execute(selection.GetFirstItemName);
                    }
                }
                else
                {
                    // With exactly one candidate, its key is the target path.
                    var kvp = dic_from_other_dataType_res.First();
                    context.TargetPath = kvp.Key;
                }
            }

            if (!string.IsNullOrEmpty(context.TargetPath))
            {
                Execute.OnUIThread(context.CopyDroppedPath);
            }
            else
            {
                ShowMessage(string.Concat("", DataType.ToString(), ""));
            }
        }

        public async void DoSetStarFunc()
        {
            HideMenu(true);
            var result = await DoSetStar(ResInfo, Stars);
            if (result == false)
            {
                // When saving reports false, Stars is reset to the stored value so the view stops
                // showing the rejected rating.
                Stars = ResInfo.Stars;
            }
        }
    }
}
