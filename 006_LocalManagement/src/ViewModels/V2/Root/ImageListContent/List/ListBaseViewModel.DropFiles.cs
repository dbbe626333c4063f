/*
 * Handles drops onto the list and opens a thing's NAS resource files once a download permission
 * check passes. A drop is ignored while ResDragDropUtil.IsSelfDragDrop is set. Otherwise it
 * collects the dropped file paths or, if there are none, one image source taken from the dropped
 * HTML, and passes them to QuickOpenAddWin.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Controls;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : ScreenEx
    {
        private static async void LoadNasFiles(ThingInfo thingInfo)
        {
            if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.Download, true))
            {
                return;
            }
            if (thingInfo.IsHaveSourceFile)
            {
                // The path comes from GlobalCache and is then started with Process.Start.
                var r = await GlobalCache.GetNasResFilesCache(thingInfo, true);
                System.Diagnostics.Process.Start(r);
            }
        }

        public async void DropFiles(DragEventArgs e, object sender)
        {
            if (ResDragDropUtil.IsSelfDragDrop)
            {
                return;
            }
            List<string> cx = new List<string>();
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                cx.AddRange(FileDropUtil.GetDropFiles(sender, e));
            }
            else
            {
                Task<string> GetH5ImageUrl(string html)
                {
                    // The lazy group stops at the first closing quote, so each match yields a
                    // single attribute value.
                    string pattern = "src=[\'|\"](.+?)[\'|\"]"; // img url 正则    
                    string url = null;
                    System.Text.RegularExpressions.MatchCollection m = System.Text.RegularExpressions.Regex.Matches(html, pattern);
                    // Only the last match is kept: with two img tags, the second src wins.
                    foreach (System.Text.RegularExpressions.Match item in m)
                    {
                        url = item.Groups[1].Value;
                    }
                    return Task.FromResult(url);
                }
                var dataHml = e.Data.GetData(DataFormats.Html)?.ToString();
                // Null HTML becomes empty, finds no match and so ends the drop early.
                var src = await GetH5ImageUrl(dataHml ?? string.Empty);
                if (string.IsNullOrEmpty(src))
                {
                    return;
                }
                cx.Add(src);
            }
            QuickOpenAddWin(cx);
        }
    }
}
