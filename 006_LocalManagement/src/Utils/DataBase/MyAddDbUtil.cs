/*
 * Loads and updates a user's local resources, kept in a database picked by the enterprise flag.
 * GetAllLocalRes reads resource rows and their image rows from the chosen store, groups the images
 * by resource id and hands each row to LocalResConvertToThingInfo. That method builds a ThingInfo
 * with disk-prefixed paths and parsed renderer paths. ModifyRes writes changed resources back
 * through a per-item instance whose database depends on the item's IsRelated flag. Image relative
 * paths are rewritten in place on the loaded objects.
 */
using PelneZa;
using LocalManagement.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// 本地的资源数据库
    /// </summary>
    public class MyAddDbUtil
    {
        public MyAddDbUtil(bool isRelated)
        {
            // The isRelated argument only matters on the non-enterprise path; the enterprise
            // database is always built with true.
            if (!GlobalInfo.IsEnterprise)
            {
                this.myDb = new EnterpriseMyAddSqLiteDb(isRelated);
            }
            else
            {
                this.myDb = new EnterpriseMyAddDbUtil(true);
            }
        }
        /// <summary>
        /// Set once in the constructor and exposed read-only through Db, so callers always reach
        /// the store picked at construction.
        /// </summary>
        private readonly IMyAddDb myDb;

        public IMyAddDb Db { get { return this.myDb; } }

        /// <summary>
        /// 批量修改
        /// </summary>
        public static async Task<List<ThingInfo>> ModifyRes(params ThingInfo[] thingInfos)
        {
            List<ThingInfo> result = new List<ThingInfo>();
            foreach (var item in thingInfos)
            {
                LocalRes diskInfo = item?.ResDetailInfo;
                if (diskInfo == null)
                {
                    continue;
                }

                if (item.IsOnline)
                {
                    continue;
                }

                string oldUpdateTime = diskInfo.UpdateTime;
                // The timestamp is stamped before the write so the stored row gets the current
                // local time in "yyyy-MM-dd HH:mm:ss" form.
                diskInfo.UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // A new instance per item lets each item go to the related or non-related database
                // according to its own IsRelated flag. A non-empty return string skips the item
                // and keeps the new timestamp on the in-memory object.
                if (string.IsNullOrEmpty(await new MyAddDbUtil(item.IsRelated).Db.UpdateLocalRes(diskInfo)) == false)
                {
                    continue;
                }
                // Only when the update returns null or empty is the previous UpdateTime put back
                // and the item added to the result.
                diskInfo.UpdateTime = oldUpdateTime;
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// 获取本地的物品
        /// </summary>
        /// <param name="isGetAllRes">是否获取全部的资源，false代表只获取与dataType类型一致的资源</param>
        public static async Task<List<ThingInfo>> GetAllLocalRes(bool isGetAllRes, DataType dataType = DataType.ThingInfo)
        {
            // Counts rows with an empty RendererList, including rows later filtered out by type;
            // it ends up in GlobalCache.ExistOldDataCount.
            int existOldDataCount = 0;

            List<ThingInfo> thingInfos = new List<ThingInfo>();

            try
            {
                #region 普通的屏幕
                if (!GlobalInfo.IsEnterprise)
                {
                    EnterpriseMyAddSqLiteDb personalMyAddDbUtilNoRelated = new EnterpriseMyAddSqLiteDb(false);
                    EnterpriseMyAddSqLiteDb personalMyAddDbUtil = new EnterpriseMyAddSqLiteDb(true);
                    // The non-related and the related databases are both read, each on the drive
                    // that holds it.
                    List<DiskInfo> diskInfos = DiskInfo.GetDiskInfo(false);

                    foreach (DiskInfo diskInfo in diskInfos)
                    {
                        // Lists are per drive, so images and related rows from one drive are never
                        // matched with resources from another.
                        List<LocalRes> tempResList = new List<LocalRes>();
                        List<LocalRes> relatedLocalRes = new List<LocalRes>();
                        List<LocalResImg> localResImgList = new List<LocalResImg>();

                        // The file-existence check by drive name comes first, and the resolved
                        // path is checked again on disk before querying.
                        if (personalMyAddDbUtilNoRelated.IsExistDbFile(diskInfo.DiskName))
                        {
                            string dbPath = await personalMyAddDbUtilNoRelated.GetDbFilePath(diskInfo.DiskName, true);
                            if (File.Exists(dbPath))
                            {
                                List<LocalRes> resList = await personalMyAddDbUtilNoRelated.GetLocalResByUserId(dbPath, GlobalCache.Username);
                                List<LocalResImg> imgList = await personalMyAddDbUtilNoRelated.GetLocalResImageByDb(dbPath);
                                tempResList.AddRange(resList);
                                localResImgList.AddRange(imgList);
                            }
                        }

                        if (personalMyAddDbUtil.IsExistDbFile(diskInfo.DiskName))
                        {
                            string dbPath = await personalMyAddDbUtil.GetDbFilePath(diskInfo.DiskName, true);
                            if (File.Exists(dbPath))
                            {
                                List<LocalRes> resList = await personalMyAddDbUtil.GetLocalResByUserId(dbPath, GlobalCache.Username);
                                List<LocalResImg> imgList = await personalMyAddDbUtil.GetLocalResImageByDb(dbPath);
                                localResImgList.AddRange(imgList);
                                // Related rows go into both lists: tempResList drives conversion,
                                // and relatedLocalRes is what later marks a ThingInfo as related.
                                relatedLocalRes.AddRange(resList);
                                tempResList.AddRange(resList);
                            }
                        }

                        Dictionary<string, List<LocalResImg>> imageDic = new Dictionary<string, List<LocalResImg>>();

                        foreach (var item in localResImgList)
                        {
                            // Every image path gets the drive and storage folder prefixed, e.g.
                            // "a.png" becomes "{DiskName}/{LOCAL_RES_IMG_STORAGE_PATH}/a.png". The
                            // Contains check in LocalResConvertToThingInfo then stops a second
                            // prefix.
                            item.ImageRelativePath = $@"{diskInfo.DiskName}/{Define.LOCAL_RES_IMG_STORAGE_PATH}/{item.ImageRelativePath}";
                            if (false == imageDic.ContainsKey(item.ResId))
                            {
                                imageDic[item.ResId] = new List<LocalResImg>();
                            }
                            imageDic[item.ResId].Add(item);
                        }

                        foreach (LocalRes resInfo in tempResList)
                        {
                            if (string.IsNullOrEmpty(resInfo.RendererList))
                            {
                                existOldDataCount++;
                            }

                            // With isGetAllRes false, only rows whose ResType equals the integer
                            // value of dataType are converted. The old-data count above still
                            // includes the rest.
                            if (isGetAllRes == false && resInfo.ResType != (int)dataType)
                            {
                                continue;
                            }

                            ThingInfo thingInfo = LocalResConvertToThingInfo(resInfo, diskInfo.DiskName, imageDic, relatedLocalRes);
                            thingInfos.Add(thingInfo);
                        }
                    }
                }
                #endregion

                #region 大平台一体机
                else if (GlobalInfo.IsEnterprise)
                {
                    EnterpriseMyAddDbUtil enterpriseMyAddDbUtil = new EnterpriseMyAddDbUtil(true);
                    //获取已经关联的本地物品 listRes
                    var listResAsync = enterpriseMyAddDbUtil.GetLocalResByUserId(null, GlobalCache.Username);

                    List<LocalRes> listRes = await listResAsync;

                    //获取本地物品的资源信息 resImgs
                    var resAsync = enterpriseMyAddDbUtil.GetLocalResImageByDb(null);

                    List<LocalResImg> resImgs = await resAsync;

                    //将资源信息和物品关联起来
                    Dictionary<string, List<LocalResImg>> imageDic = new Dictionary<string, List<LocalResImg>>();
                    foreach (var resImg in resImgs)
                    {
                        // Only the last backslash-separated segment is kept, so "x\\y\\a.png"
                        // becomes "{LocalValueDir}/res_images/a.png".
                        resImg.ImageRelativePath = $@"{AppDir.LocalValueDir}/res_images/{resImg.ImageRelativePath.Split('\\').LastOrDefault()}";
                        if (false == imageDic.ContainsKey(resImg.ResId))
                        {
                            imageDic[resImg.ResId] = new List<LocalResImg>();
                        }

                        // Cover images are inserted at the front so they come first in the list.
                        // With several covers, the last one read ends up first.
                        if (resImg.IsCover == 1)
                        {
                            imageDic[resImg.ResId].Insert(0, resImg);
                        }
                        else
                        {
                            imageDic[resImg.ResId].Add(resImg);
                        }
                    }

                    //将已经关联本地物品列表 包装成ThingInfo类
                    foreach (var resInfo in listRes)
                    {
                        if (string.IsNullOrEmpty(resInfo.RendererList))
                        {
                            existOldDataCount++;
                        }

                        if (isGetAllRes == false && resInfo.ResType != (int)dataType)
                        {
                            continue;
                        }

                        // A null drive name makes the converter use the LocalValueDir layout. The
                        // empty related list leaves IsRelated false for every enterprise item.
                        ThingInfo model = LocalResConvertToThingInfo(resInfo, null, imageDic, new List<LocalRes>());
                        thingInfos.Add(model);
                    }
                }
                else
                {
                    return thingInfos;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and the items gathered so far are still
                // counted, cached and returned.
                GlobalInfo.Log.Error(ex);
            }

            GlobalInfo.Log.Info($"本地物品查询【{dataType}】，总共【{thingInfos.Count}】个物品，旧资源数据【{existOldDataCount}】个");
            GlobalCache.ExistOldDataCount = existOldDataCount;

            return thingInfos;
        }

        public static ThingInfo LocalResConvertToThingInfo(LocalRes resInfo, string diskName, Dictionary<string, List<LocalResImg>> imageDic, List<LocalRes> relResList)
        {
            // With no drive name, the resource path becomes "{LocalValueDir}/res_images/{Id}".
            // Otherwise the drive and storage prefix is added only when it is not already present,
            // so converting the same object twice leaves the path unchanged.
            if (string.IsNullOrEmpty(diskName))
            {
                resInfo.ResRelativePath = $@"{AppDir.LocalValueDir}/res_images/{resInfo.Id}";
            }
            else if (!resInfo.ResRelativePath.Contains($"/{Define.LOCAL_RES_IMG_STORAGE_PATH}/"))
            {
                resInfo.ResRelativePath = $@"{diskName}/{Define.LOCAL_RES_IMG_STORAGE_PATH}/{resInfo.ResRelativePath}";
            }

            var resImgList = new List<LocalResImg>();

            // Images are matched by resInfo.Id against the ResId keys built by the caller; a
            // resource with no key gets an empty image list.
            if (imageDic.ContainsKey(resInfo.Id))
            {
                if (string.IsNullOrEmpty(diskName))
                {
                    resImgList.AddRange(imageDic[resInfo.Id]);
                }
                else
                {
                    foreach (var item in imageDic[resInfo.Id])
                    {
                        if (!item.ImageRelativePath.Contains($"/{Define.LOCAL_RES_IMG_STORAGE_PATH}/"))
                        {
                            item.ImageRelativePath = $@"{diskName}/{Define.LOCAL_RES_IMG_STORAGE_PATH}/{item.ImageRelativePath}";
                        }
                        resImgList.Add(item);
                    }
                }
            }
            ThingInfo thingInfo = new ThingInfo(resInfo, resImgList);
            try
            {
                // Relatedness is a membership test against the caller's list, so it only holds for
                // objects that list contains.
                thingInfo.IsRelated = relResList.Contains(resInfo);
                //解析
                if (!string.IsNullOrEmpty(resInfo.RendererList))
                {
                    // A null deserialization result is replaced with an empty list.
                    thingInfo.RendererList = resInfo.RendererList.JsonDeserialize<List<RendererPath>>() ?? new List<RendererPath>();
                    // Path repair runs only for related resources; non-related renderer paths are
                    // kept exactly as stored.
                    if (thingInfo.RendererList != null && relResList.Contains(resInfo))
                    {
                        foreach (RendererPath rendererPath in thingInfo.RendererList)
                        {
                            List<string> paths = new List<string>();
                            // Existing files or folders are kept as they are. Any other non-empty
                            // path has its first character replaced by the drive name, e.g. with
                            // drive name "E:", "X/res/a.mp4" becomes "E:/res/a.mp4". Empty entries
                            // are dropped.
                            foreach (var item in rendererPath.Paths.ToArray())
                            {
                                if (File.Exists(item))
                                {
                                    paths.Add(item);
                                }
                                else if (Directory.Exists(item))
                                {
                                    paths.Add(item);
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        // 获取本地物品的资源 已存储的相对路径
                                        GlobalInfo.Log.Info($"本地路径:{item},转化后路径:{diskName}{item.Substring(1, item.Length - 1)}");
                                        paths.Add($"{diskName}{item.Substring(1, item.Length - 1)}");
                                    }
                                }
                            }
                            rendererPath.Paths = paths;
                        }
                    }

                    // Runs only when RendererList was non-empty, after the paths have been
                    // rewritten.
                    thingInfo.UpdateLocalResStructType();
                }
            }
            catch (Exception ex)
            {
                // Parsing or path errors are logged, and the ThingInfo is still returned with the
                // fields set before the failure.
                GlobalInfo.Log.Error(ex);
            }
            return thingInfo;
        }
    }
}
