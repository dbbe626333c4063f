/*
 * Lets the detail view change a resource's category through a picker dialog, open its panorama
 * link in a browser, and open a selected file with an external program. ShowChangeRes writes the
 * chosen category id into ResApiInfo and SelClassify before rebuilding the classify tree.
 * LoadEtxItemFileList works out the file path, searching a local directory in enterprise NAS mode,
 * then passes it to Process.Start.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.MyAdd.Windows;
using MImageWaterfallView;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class DetailViewModel : ScreenEx
    {
        #region 变更相关

        #region 变更声明及注册

        #region 动画完成回掉方法

        /// <summary>
        /// 异步方法，同时会等待，资源数据接口请求
        /// </summary>
        public async void ShowChangeRes()
        {
            //变更指定类型
            if (ResInfo != null)
            {
                // Waits for the category picker; Item1 reports whether a category was chosen and
                // saved, and Item2 holds it.
                var sele = await SelectLocalClassifyViewModel.OpenClassifyView(new List<ThingInfo>()
                {
                    ResInfo
                }, DataType.MyAdd);
                //判断数据不为空
                if (sele.Item1)
                {
                    //开始更新类别
                    ResApiInfo.class_id = Convert.ToInt32(sele.Item2.Id);
                    //selclassify更改
                    SelClassify = sele.Item2;
                    // Rebuilds the tree only after SelClassify holds the new category, so the
                    // reload works from the updated selection.
                    LoadClassifyTree();
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region 播放相关

        /// <summary>
        /// 打开全景视图
        /// </summary>
        public async void OpenPanorama()
        {
            // A null result leaves view_url null through the null-conditional below.
            var res = await DetailViewModel.GetPanoramaDetailAsync(ResInfo);
            GlobalCache.OpenBrowserUrl(res?.view_url);
            MessageBox.Show(ResourceLookup.PanoramaOpened);
        }

        #endregion

        #region 文件列表相关

        #region FileListExe

        #region 选中文件预览

        /// <summary>
        /// 使用外部程序打开选中的文件
        /// </summary>
        public async void LoadEtxItemFileList(CommonModel info)
        {
            // Holds the keyword that becomes the launched program's argument.
            FileSelection selection = new FileSelection();
            // Hides the right-click menu before any early return, so it closes even when nothing
            // opens.
            IsShowFileListRightMenu = false;
            // The direct cast throws if SelFileItem is another type.
            var selected = (FileDetailInfo)SelFileItem;
            // Only items with IsMaxFile set go on; others end with nothing launched.
            if (!selected.IsMaxFile)
            {
                return;
            }
            selection.Keyword = selected.Path;
            // Outside enterprise mode the selected item's own path is passed unchanged.
            if (GlobalCache.IsEnterprise)
            {
                if (!GlobalCache.CheckPermission(Permissions.PullLocalThingProperty, false, true))
                {
                    return;
                }
                if (GlobalCache.IsNasMode)
                {
                    //先获取该文件的路径相关目录信息
                    var dir = await GlobalCache.GetNasResFilesCache(ResInfo, false);
                    // An empty or null directory ends the method without launching anything.
                    if (string.IsNullOrEmpty(dir))
                    {
                        return;
                    }
                    // Searches every subfolder of the returned directory.
                    var files = Directory.GetFiles(dir, ResourceStrings.ResourceLookup.GetResource(22388), SearchOption.AllDirectories);
                    // Takes the first file the selection matches, or null if none match, in which
                    // case no argument is passed.
                    selection.Keyword = files.FirstOrDefault(selection.MatchesKeyword);
                }
            }
            // Data names the program; the path is wrapped in quotes so a path with spaces stays
            // one argument.
            Process.Start(info.Data?.ToString() ?? "", selection.Keyword == null ? null : "\"" + selection.Keyword + "\"");
        }

        #endregion

        #endregion

        #endregion
    }
}
