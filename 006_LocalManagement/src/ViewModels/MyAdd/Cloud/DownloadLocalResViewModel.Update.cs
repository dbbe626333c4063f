/*
 * Downloads each selected resource's file, puts it in place of the local file, and writes the
 * resource and its images into the local database. It then refreshes the in-memory ThingInfo and
 * finally tells the server which items succeeded. Items are handled one at a time and on their
 * own. Any failure shows a status message on that item and moves on to the next, and an exception
 * is logged with the item's ids and path. The old local file goes to the Windows recycle bin
 * through the shell32 SHFileOperation call declared here, so it can still be restored.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd.Cloud
{
    public partial class DownloadLocalResViewModel : ScreenEx
    {
        /// <summary>
        /// 批量下载并且更新资源
        /// </summary>
        /// <param name="resDownUrlList">资源的下载地址</param>
        async Task DownloadLocalRes(List<LocalResDownUrlApiInfo> resDownUrlList)
        {
            // 批量获取下载的拼接（id,url）
            Dictionary<string, string> piUrl = new Dictionary<string, string>();
            // Keys are ll_id strings, and a repeated ll_id keeps the last URL. An item with no
            // urls is stored with a null value.
            foreach (LocalResDownUrlApiInfo auInfo in resDownUrlList)
            {
                piUrl[auInfo.ll_id] = auInfo.urls?.FirstOrDefault();
            }
            // An empty URL list returns before any item gets a status message.
            if (!piUrl.Any())// 没有下载地址
            {
                return;
            }

            List<ThingInfo> niR = new List<ThingInfo>();// 下载成功的作品

            foreach (ThingInfo nin in ThingInfos)
            {
                string resPath = "";
                // ant is an int, and the URL lookup below uses ant + "" to match the string keys.
                // An id the server did not return throws KeyNotFoundException, which the catch
                // reports as an interrupted download.
                int ant = nin.ResApiInfo.ll_id;
                string localResId = nin.ResApiInfo.local_res_id;
                string statusTitle = "下载资源";
                try
                {
                    nin.ShowStatusMsg(statusTitle, "正在获取资源信息", false);
                    // 获取资源详情
                    PullResApiInfo detailApi = await MyAddApi.GetMyAddApi().PullLocalResInfoAsync(ant);
                    if (detailApi == null)
                    {
                        nin.ShowStatusMsg(statusTitle + "失败", "获取资源信息失败", false);
                        continue;
                    }
                    LocalResDbCloudInfo locResDbCloud = LocalResDbCloudInfo.ConvertToLocalResDbCloudInfo(detailApi.local_db_data);
                    if (locResDbCloud?.ResInfo == null)
                    {
                        nin.ShowStatusMsg(statusTitle + "失败", "资源信息为空", false);
                        continue;
                    }
                    LocalRes cn = locResDbCloud.ResInfo;
                    // IsRelated picks which local database this item is written to.
                    IMyAddDb DbCloudUtil = new MyAddDbUtil(nin.IsRelated).Db;
                    string dbFilePath = "";
                    // An item that already has a source file reuses its path and keeps its local
                    // relative path. Any other item gets a new path on the drive that holds the
                    // database file.
                    if (nin.IsHaveSourceFile)
                    {
                        resPath = nin.ResPath;
                        cn.ResRelativePath = nin.ResDetailInfo.ResRelativePath;
                    }
                    else
                    {
                        dbFilePath = await DbCloudUtil.GetDbFilePath(null, true);
                        await DbCloudUtil.AddNewFields(dbFilePath);
                        // The first two characters of the database path are the drive prefix. For
                        // example, "D:\data\x.db" with relative path "\Res\a.zip" gives
                        // "D:\Res\a.zip". ResRelativePath then holds this full path.
                        resPath = dbFilePath.Substring(0, 2) + cn.ResRelativePath;
                        cn.ResRelativePath = resPath;
                    }
                    List<LocalResImg> imgLists = locResDbCloud.ImgList ?? new List<LocalResImg>();

                    #region 开始下载
                    nin.ShowStatusMsg(statusTitle, "正在下载文件", false);
                    // 当前资源下载地址
                    string resUrl = piUrl[ant + ""];
                    // The temporary file sits next to the target and is named after localResId
                    // plus the URL's extension. For example, "abc" and ".../f.zip" give "abc.zip".
                    string tempFilePath = Path.Combine(Path.GetDirectoryName(resPath) ?? "", localResId + Path.GetExtension(resUrl));
                    // Any stale temp file left by an earlier attempt is removed before the
                    // download.
                    CoreUtil.DeleteFile(tempFilePath, false, true);
                    if (!new CommonDownloadUtil(resUrl, tempFilePath, null).DownloadFile())
                    {
                        nin.ShowStatusMsg(statusTitle + "失败", "文件下载失败", false);
                        continue;
                    }
                    #endregion

                    nin.ShowStatusMsg(statusTitle, "下载成功", false);
                    // The previous file is moved to the recycle bin before the copy with overwrite
                    // replaces it.
                    DeleteToRecycleBin(resPath);
                    bool isCopied = NasUtil.CopyFile(tempFilePath, resPath, true);
                    // The temp file is removed whether or not the copy succeeded.
                    CoreUtil.DeleteFile(tempFilePath, false, true);
                    if (!isCopied)
                    {
                        nin.ShowStatusMsg(statusTitle + "失败", "复制资源文件失败", false);
                        continue;
                    }

                    // 将详细信息注入数据库
                    if (nin.IsHaveSourceFile)
                    {
                        // An existing resource is updated in place and its old image records are
                        // cleared before the images are re-added. A new resource is inserted, and
                        // its database path is looked up by the drive letter.
                        dbFilePath = await DbCloudUtil.UpdateLocalRes(cn);
                        if (string.IsNullOrEmpty(dbFilePath))
                        {
                            nin.ShowStatusMsg(statusTitle + "失败", "更新资源失败", false);
                            continue;
                        }
                        await DbCloudUtil.DeleteLocalResImages(cn, null);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(await DbCloudUtil.AddLocalRes(cn, null)))
                        {
                            nin.ShowStatusMsg(statusTitle + "失败", "创建资源文件失败", false);
                            continue;
                        }
                        dbFilePath = await DbCloudUtil.GetDbFilePath(resPath.Substring(0, 1), false);
                    }

                    // 下载资源图片
                    foreach (var item in imgLists)
                    {
                        // A failed image is only logged, so the resource still counts as
                        // downloaded.
                        if (!await DbCloudUtil.AddLocalResImage(item, dbFilePath))
                        {
                            GlobalInfo.Log.Error("下载资源图片失败：" + item.ImageRelativePath, null);
                        }
                    }

                    niR.Add(nin);
                    // The dictionary is keyed by cn.Id so that the conversion can find this
                    // resource's images.
                    Dictionary<string, List<LocalResImg>> imgDict = new Dictionary<string, List<LocalResImg>>();
                    imgDict[cn.Id] = imgLists;
                    ThingInfo newInfo = MyAddDbUtil.LocalResConvertToThingInfo(cn, resPath.Substring(0, 1), imgDict, new List<LocalRes>());
                    // Fields are copied onto the existing nin rather than swapping the object, so
                    // anything holding nin sees the refreshed data.
                    nin.ResPath = newInfo.ResPath;
                    nin.ImageList = newInfo.ImageList;
                    nin.RendererList = newInfo.RendererList;
                    nin.ResDetailInfo = newInfo.ResDetailInfo;
                    nin.IsHaveSourceFile = true;
                    nin.HandleInspiration();
                    nin.UpdateLocalResStructType();
                    nin.HideStatusMsg();
                }
                catch (Exception ex)
                {
                    nin.ShowStatusMsg(statusTitle + "失败", "下载中断", false);
                    GlobalInfo.Log.Error(string.Format("下载资源出错，资源：{0}，ID：{1}，路径：{2}", localResId, ant, resPath), ex);
                }
            }

            // The server is updated only when at least one item succeeded.
            if (!niR.Any())
            {
                return;
            }
            // 批量设置资源文件状态
            string ids = string.Join(",", niR.Select(t => t.ResDetailInfo.Id));
            WebResult result = await MyAddApi.GetMyAddApi().BatchSetResFileStatusAsync("", ids, 2);
            if (!result.IsOk)
            {
                GlobalInfo.Log.Warn("设置资源文件状态失败：" + result.msg + "，资源：" + ids, null);
                ShowMessage("设置资源文件状态失败：" + result.msg);
            }
        }

        /// <summary>
        /// 把文件移到回收站（不弹确认框、不显示错误）；不存在的文件不处理
        /// </summary>
        private static void DeleteToRecycleBin(string path)
        {
            // A path that does not exist is skipped without calling the shell.
            if (!File.Exists(path))
                return;
            var op = new SHFILEOPSTRUCT
            {
                wFunc = FO_DELETE,
                pFrom = path + "\0\0",
                fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION | FOF_NOERRORUI | FOF_SILENT
            };
            SHFileOperation(ref op);
        }

        /// <summary>
        /// These flag values are those defined by the Windows shell file-operation API.
        /// </summary>
        private const uint FO_DELETE = 0x0003;
        private const ushort FOF_SILENT = 0x0004;
        private const ushort FOF_NOCONFIRMATION = 0x0010;
        private const ushort FOF_ALLOWUNDO = 0x0040;
        private const ushort FOF_NOERRORUI = 0x0400;

        /// <summary>
        /// Sequential layout with Unicode strings makes the fields line up with the native
        /// wide-character structure that SHFileOperation expects.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT fileOp);
    }
}
