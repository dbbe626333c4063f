/*
 * Merges several selected offline resources that have local source files into one new resource. It
 * pools the files found under each resource's folder, puts the first resource's image at the
 * front, and joins keywords and inspiration links. It then builds a LocalRes whose first image is
 * the cover, pushes it through SyncResUtil and saves it. The MenuCommandHelper carries the shared
 * state (Things, Database, Name, Resource, Images), which must all be set before LoadNameAsync and
 * SaveAsync run.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>右键菜单窗口视图模型</summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>添加资源</summary>
        private async Task Add()
        {
            var helper = new MenuCommandHelper();
            IsShowMultipleMenu = false;
            // The permission check runs first, so a refused user never reaches the data-type or
            // count checks.
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true))
            {
                return;
            }
            if (DataType != DataType.Peer && DataType != DataType.Model)
            {
                return;
            }

            helper.Things = ResInfos.Where(DelegateCache.Default.IsOffline).ToList();
            // A merge needs at least two offline items. For example, with one offline and two
            // online items selected, the message is shown and nothing is created.
            if (helper.Things.Count < 2)
            {
                DialogOperation.ShowMessageBox(this, ResourceStrings.ResourceLookup.GetResource(44998));
                return;
            }
            // This is checked separately from the count above: three offline items where only one
            // has a source file still stop here.
            if (helper.Things.Count(DelegateCache.Default.HasLocalSourceFile) < 2)
            {
                DialogOperation.ShowMessageBox(this, ResourceStrings.ResourceLookup.GetResource(45034));
                return;
            }

            // The key name, lead image and class come from the first offline item, even if that
            // item has no source file.
            ThingInfo firstThing = helper.Things.First();
            string resKeys = firstThing.ResName;
            string imageRelativePath = firstThing.ImageList?.FirstOrDefault()?.ImageRelativePath;
            int classId = firstThing.ResApiInfo.ClassId;
            List<string> result = new List<string>();
            //遍历路径
            Dictionary<string, ThingInfo> pathToresInfo = new Dictionary<string, ThingInfo>();
            foreach (var resInfo in helper.Things)
            {
                if (!resInfo.HasSourceFile || !Directory.Exists(resInfo.ResPath))
                {
                    continue;
                }
                //获取路径下所有文件
                List<string> allResPath = Directory.GetFiles(resInfo.ResPath, ResourceStrings.ResourceLookup.GetResource(22388), SearchOption.AllDirectories).ToList();
                //遍历文件
                foreach (string resPath in allResPath)
                {
                    // When two resources yield the same file path, the later resource overwrites
                    // the earlier one in this map. The map is later used to check that a cover
                    // image was collected.
                    pathToresInfo[resPath] = resInfo;
                }
                if (allResPath.Contains(imageRelativePath))
                {
                    allResPath.Remove(imageRelativePath);
                    result.AddRange(allResPath);
                    result.Insert(0, imageRelativePath);
                }
                else
                {
                    result.AddRange(allResPath);
                }
            }
            // If no folder yielded any file, the method returns without a message.
            if (!result.Any())
            {
                return;
            }

            string resId = Guid.NewGuid().ToString(ResourceStrings.ResourceLookup.GetResource(8998));
            //添加到数据库
            helper.Database = new Utils.DataBase.MyAddDbUtil(false).Db;
            string relativePath = "";
            helper.Name = "";
            // When this flag is set, both helper.Name and relativePath stay empty strings.
            if (!SelectFolderExUtil.IsSetStartPathToRes)
            {
                helper.Name = await helper.Database.GetDbFilePath(null, true);
                relativePath = helper.Database.ResRelDir + ResourceStrings.ResourceLookup.GetResource(16478) + resId;
            }

            string keyWords = "";
            string inspirationLinks = "";
            List<InspirationImageInfo> inspirationImageInfos = new List<InspirationImageInfo>();
            //遍历选择的词条
            foreach (var thingInfo in helper.Things)
            {
                if (!thingInfo.HasSourceFile)
                {
                    continue;
                }
                if (!string.IsNullOrWhiteSpace(thingInfo.ResDetailInfo.KeyWords))
                {
                    keyWords += thingInfo.ResDetailInfo.KeyWords + ResourceStrings.ResourceLookup.GetResource(45072);
                }
                // Keywords are gathered for every item with a source file, but inspiration links
                // only for Peer items.
                if (thingInfo.DataType != DataType.Peer)
                {
                    continue;
                }
                string links = thingInfo.ResDetailInfo.InspirationLinks;
                if (string.IsNullOrEmpty(links))
                {
                    continue;
                }
                InspirationImageInfo inspirationImageInfo = InspirationImageInfo.TryGetObject(links);
                // A parsed object with no WebUrl is treated as a list, and its entries are added
                // unchanged without an MD5.
                if (string.IsNullOrEmpty(inspirationImageInfo.WebUrl))
                {
                    inspirationImageInfos.AddRange(InspirationImageInfo.TryGetObjectList(links));
                    continue;
                }
                var imageRef = new ImageRefHolder();
                imageRef.Key = thingInfo.ImageList.FirstOrDefault(DelegateCache.Default.IsCoverImage2)?.ImageRelativePath;
                // The MD5 is only computed when the item has a cover image whose path was among
                // the collected files.
                if (imageRef.Key == null || !pathToresInfo.ContainsKey(imageRef.Key))
                {
                    continue;
                }
                string md5 = NasUtil.Execute<string>(imageRef.ResolveText);
                if (string.IsNullOrEmpty(md5))
                {
                    continue;
                }
                inspirationImageInfo.Md5 = md5;
                inspirationImageInfos.Add(inspirationImageInfo);
            }
            if (inspirationImageInfos.Any())
            {
                inspirationLinks = InspirationImageInfo.ListToJsonString(inspirationImageInfos);
            }
            // This removes the trailing full-width commas left by the separator appended after
            // each keyword block.
            keyWords = keyWords.TrimEnd('，');

            //构建资源实例
            helper.Resource = new LocalRes(resId, resKeys, DataType, classId, relativePath, null);
            helper.Images = new List<ImageInfo>(result.Select(DelegateCache.Default.CreateImageInfo));
            // Calling First() is safe here because the check on an empty result already returned.
            helper.Images.First().IsCover = true;
            helper.Resource.KeyWords = keyWords;
            helper.Resource.InspirationLinks = inspirationLinks;

            string name = await NasUtil.Execute<Task<string>>(helper.LoadNameAsync);
            // An empty name aborts before anything is pushed or saved.
            if (string.IsNullOrEmpty(name))
            {
                DialogOperation.ShowMessageBox(this, ResourceStrings.ResourceLookup.GetResource(45078));
                return;
            }
            if (!await SyncResUtil.PushResInfo(false, helper.Resource, helper.Images, name, true))
            {
                DialogOperation.ShowMessageBox(this, ResourceStrings.ResourceLookup.GetResource(45106));
                return;
            }
            // The outer await yields the task returned for SaveAsync, and the second await waits
            // for the save itself to finish before the success message is shown.
            await await NasUtil.ExecuteTask<Task>(helper.SaveAsync);
            DialogOperation.ShowMessageBox(this, ResourceStrings.ResourceLookup.GetResource(45134));

            // The refresh is skipped when no view model exists for this data type.
            var appViewModel = GetAppViewModel(DataType);
            if (appViewModel != null)
            {
                appViewModel.RefreshData();
            }
        }
    }
}
