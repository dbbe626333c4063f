/*
 * Saves one new resource from the form in TextViewModel and the file list in FileViewModel. It
 * checks the name, the images, storage, an optional panorama upload and renderer support, and each
 * failed check shows a message and returns. It then builds a LocalRes and writes it through an
 * IMyAddDb chosen by enterprise or personal mode. When files are not related, it copies them after
 * the first save and saves again if the serialized renderer values changed. Last, it pushes the
 * record through SyncResUtil and then refreshes the matching view and clears both inputs.
 */
using PelneZa;
using LocalManagement.Apis;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd.Single
{
    public partial class SingleAddViewModel : ScreenEx
    {
        /// <summary>
        /// 保存单个资源
        /// </summary>
        /// <param name="isRelated"></param>
        public async Task SaveAsync(bool isRelated)
        {
            List<ImageInfo> images;

            string text = TextViewModel.ResName ?? "";
            // A null name counts as empty here, so only names longer than 48 characters are
            // rejected.
            if (text.Length > 48)
            {
                ShowMessage(ResourceStrings.ResourceLookup.GetResource(42700));
                return;
            }

            bool isPanorama = TextViewModel.IsPanorama;
            // Pictures, image info flows and panoramas all need at least one image before anything
            // else is checked.
            if (DataType == DataType.Picture || DataType == DataType.ImageInfoFlow || isPanorama)
            {
                if (!TextViewModel.ImageItems.Any())
                {
                    ShowMessage(ResourceStrings.ResourceLookup.GetResource(45916));
                    return;
                }
            }

            #region 数据库、磁盘空间检查
            if (GlobalCache.IsEnterprise)
            {
                if (GlobalCache.UseMySql)
                {
                    // In enterprise mode with MySQL, a missing connection stops the save;
                    // otherwise the tables are initialised before any write.
                    if (NasUtil.MySql == null)
                    {
                        ShowMessage(ResourceStrings.ResourceLookup.GetResource(16430));
                        return;
                    }
                    await GlobalCache.InitMySqlTable();
                }
            }
            else
            {
                DiskInfo diskInfo = GlobalCache.CurrentDiskInfo;
                // The free-space limit depends on whether files will be copied: 3221225472 bytes
                // (3 GiB) when not related and files exist, otherwise 104857600 bytes (100 MiB);
                // for example, 2 GiB free fails when copying but passes for related files.
                if (!isRelated && FileViewModel != null)
                {
                    if (diskInfo.FreeSpace < 3221225472L)
                    {
                        ShowMessage(string.Concat(new string[]
                        {
                            ResourceStrings.ResourceLookup.GetResource(45938),
                            diskInfo.Name,
                            ResourceStrings.ResourceLookup.GetResource(45966),
                            CoreUtil.FormatFileSize(diskInfo.FreeSpace),
                            ResourceStrings.ResourceLookup.GetResource(45986)
                        }));
                        return;
                    }
                }
                else if (diskInfo.FreeSpace < 104857600L)
                {
                    ShowMessage(string.Concat(new string[]
                    {
                        ResourceStrings.ResourceLookup.GetResource(45938),
                        diskInfo.Name,
                        ResourceStrings.ResourceLookup.GetResource(45966),
                        CoreUtil.FormatFileSize(diskInfo.FreeSpace),
                        ResourceStrings.ResourceLookup.GetResource(46014)
                    }));
                    return;
                }
            }
            #endregion

            // An empty or null name falls back to a default resource string, and this name is used
            // for both the panorama upload and the record.
            string name = string.IsNullOrEmpty(TextViewModel.ResName) ? ResourceStrings.ResourceLookup.GetResource(42994) : TextViewModel.ResName;

            #region 全景图上传
            string panoramaUrl = null;
            if (isPanorama)
            {
                // Every image URL is sent in one upload, and a failure shows the server's message.
                WebResult result = await PanoramaApi.UploadPanoramaAsync(name, TextViewModel.ImageItems.Select(o => o.ImageUrl).ToList(), 1, false, false, 1);
                if (!result.success)
                {
                    ShowMessage(((WebResult<object>)result).msg);
                    return;
                }
                string url = null;
                CoreUtil.TryGetProperty<string>(((WebResult<object>)result).data, ResourceStrings.ResourceLookup.GetResource(46046), out url);
                // If the result data has no URL, the method returns without a message and saves
                // nothing.
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }
                panoramaUrl = url;
            }
            #endregion

            #region 渲染器检查
            // The dictionary is built even when FileViewModel is null, in which case a null list
            // is passed in.
            Dictionary<RendererInfo, RendererPath> rendererDic = GetRendererDic(FileViewModel?.Items.ToList(), isRelated);
            if (FileViewModel != null)
            {
                if (rendererDic.Any())
                {
                    List<string> rendererIds = GlobalCache.GetRendererTypeList(DataType, true).Select(o => o.Id.ToString()).ToList();
                    string unsupportedName = "";
                    // Only the name of the last unsupported renderer found is kept, so the message
                    // names a single renderer.
                    foreach (var item in rendererDic)
                    {
                        string rendererId = item.Value.RendererId;
                        if (rendererIds.Contains(rendererId))
                        {
                            continue;
                        }
                        unsupportedName = item.Key.Renderers.FirstOrDefault(o => o.Id.ToString() == rendererId)?.Key;
                    }
                    if (!string.IsNullOrEmpty(unsupportedName))
                    {
                        ShowMessage(string.Concat(ResourceStrings.ResourceLookup.GetResource(46060), unsupportedName, ResourceStrings.ResourceLookup.GetResource(46078)));
                        return;
                    }
                }
                else if (!isPanorama)
                {
                    ShowMessage(ResourceStrings.ResourceLookup.GetResource(46098));
                    return;
                }
            }
            #endregion

            #region 数据库初始化
            string dbFilePath = "";
            string folderPath = "";
            // One GUID, formatted with a resource-provided format string, serves as both the
            // record id and the last part of the folder path.
            string id = Guid.NewGuid().ToString(ResourceStrings.ResourceLookup.GetResource(8998));
            IMyAddDb dbUtil;
            if (GlobalCache.IsEnterprise)
            {
                // In enterprise mode dbFilePath and folderPath stay empty.
                dbUtil = new EnterpriseMyAddDbUtil(false);
                await dbUtil.AddNewFields(null);
            }
            else
            {
                EnterpriseMyAddSqLiteDb personalDbUtil = new EnterpriseMyAddSqLiteDb(isRelated);
                string driveName = "";
                // For related files, the database is looked up by drive: the first character of
                // the first non-empty path of the first renderer that has paths, such as "D" from
                // "D:\\x"; otherwise driveName is empty.
                if (isRelated && FileViewModel != null)
                {
                    RendererInfo renderer = FileViewModel.Items.FirstOrDefault(o => o.Paths.Any());
                    driveName = renderer?.Paths.FirstOrDefault(o => !string.IsNullOrEmpty(o.Path))?.Path?.Substring(0, 1);
                }
                dbFilePath = await personalDbUtil.GetDbFilePath(driveName, true);
                await personalDbUtil.AddNewFields(dbFilePath);
                // The folder path is ResRelDir, a separator resource string and the new id.
                folderPath = string.Concat(personalDbUtil.ResRelDir, ResourceStrings.ResourceLookup.GetResource(16478), id);
                dbUtil = personalDbUtil;
            }
            #endregion

            #region 生成资源
            int parentId = Convert.ToInt32(TextViewModel.SelClassify.Id);
            LocalRes localRes = new LocalRes(id, name, DataType, parentId, folderPath, null);
            localRes.RendererList = JsonHelper.JsonSerializer(rendererDic.Values);
            localRes.TagNameList = TagNode.MergeTagName(TextViewModel.Tags.Select(o => o.Name));
            localRes.Remark = TextViewModel.ResRemark ?? "";
            localRes.StyleId = TextViewModel.SelStyle.Id.ToString();
            localRes.Stars = TextViewModel.Stars;
            localRes.PanoramaId = panoramaUrl;

            // A copy is taken so that thumbnails added as covers do not change
            // TextViewModel.ImageItems.
            images = new List<ImageInfo>(TextViewModel.ImageItems);
            if (!images.Any())
            {
                //没有图片时使用文件缩略图作为封面
                List<string> thumbnails = FileViewModel?.GetFileThumbnails();
                if (thumbnails != null && thumbnails.Any())
                {
                    CoreUtil.ForEachEx(thumbnails, o => images.Add(new ImageInfo(o)));
                    // The first thumbnail becomes the cover.
                    images.First().IsCover = true;
                }
            }
            #endregion

            (string, string) saveResult = await SaveToDb(dbUtil, dbFilePath, localRes, images, true, false);
            // Item1 holds the saved resource id; an empty value means the save failed, so nothing
            // is copied or pushed.
            string resId = saveResult.Item1;
            if (string.IsNullOrEmpty(resId))
            {
                ShowMessage(ResourceStrings.ResourceLookup.GetResource(46120));
                return;
            }

            #region 复制文件
            if (FileViewModel != null)
            {
                DataType dataType = DataType;
                CopyMapsType mapsType = TextViewModel.CopyMapsType;
                string mapsText = TextViewModel.TextureLibPath;
                // Files are copied only when not related. Afterwards the renderer values are
                // serialized again and compared with the first save, and the record is written a
                // second time only if they differ.
                if (!isRelated)
                {
                    CopyFiles(rendererDic, true, resId, id, dataType, mapsType, mapsText);
                    string rendererList = JsonHelper.JsonSerializer(rendererDic.Values);
                    if (localRes.RendererList != rendererList)
                    {
                        localRes.RendererList = rendererList;
                        await SaveToDb(dbUtil, dbFilePath, localRes, images, false, true);
                    }
                }
            }
            #endregion

            // If the push fails, the method returns before the refresh and the clearing, so the
            // form keeps its data.
            if (!await SyncResUtil.PushResInfo(isRelated, localRes, images, resId, true))
            {
                return;
            }

            // Only after every step succeeds is the view for this data type refreshed, the inputs
            // cleared and the success tip shown.
            GlobalCache.GetAppViewModel(DataType)?.RefreshData();
            TextViewModel.ClearData();
            FileViewModel?.ClearData();

            GlobalInfo.Tip.ShowCenterTip(ResourceStrings.ResourceLookup.GetResource(44102));
        }
    }
}
