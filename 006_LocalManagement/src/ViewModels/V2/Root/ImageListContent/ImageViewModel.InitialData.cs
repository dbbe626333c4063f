/*
 * Prepares one page of image-list items after they are loaded. Locally collected items get their
 * default-cover flag and formatted add date, and those with a cached local entry are refreshed and
 * passed to panorama handling under a shared task token. Every item then gets its often-use flag
 * from the list type. Items without a default cover are grouped by image address, and items whose
 * address is shared are refreshed one by one with a pause between calls.
 */
using System;
using PelneZa;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    /// <summary>
    /// 单图列表视图模型
    /// </summary>
    public partial class ImageViewModel : OnlineResFunction
    {
        #region 方法

        /// <summary>
        /// 逐渐添加
        /// </summary>
        /// <param name="isFirstPage"></param>
        /// <param name="thingInfos"></param>
        public async void AddInitialData(bool isFirstPage, List<ThingInfo> thingInfos)
        {
            // Any exception ends the whole run, leaving later items unprocessed, and is only
            // logged; because the method is async void, callers cannot await it or see its errors.
            try
            {
                //如果是第一页，则新建一个token，如果是添加更多页，则使用之前的那个token
                var token = isFirstPage ? Guid.NewGuid().ToString() : PanoramaUtil.PanoramaTaskToken;
                //设置当前的加载任务的token值
                PanoramaUtil.PanoramaTaskToken = token;

                //确定列表类型
                var listType = GetListType();

                //按图片地址分组
                var dic = new Dictionary<string, List<ThingInfo>>();

                // Each item's await finishes before the next item starts, so items are handled in
                // list order.
                foreach (var thingInfo in thingInfos)
                {
                    var apiInfo = thingInfo.ResApiInfo;
                    // Online items skip the cover, date and panorama steps but still get their
                    // often-use flag below.
                    if (thingInfo.IsOnline == false)
                    {
                        //本地收录资源
                        thingInfo.IsShowDefaultCover =
                            await GlobalCache.PictureIsDefaultCover(apiInfo.res_img_flow);

                        //设置资源的添加日期
                        thingInfo.ResAddDate = new DateTime(apiInfo.local_add_time).ToString("yyyy-MM-dd HH:mm");

                        //检查是否有对应的本地对应项
                        if (!string.IsNullOrEmpty(apiInfo.local_res_id))
                        {
                            // Refresh and panorama handling happen only when this local_res_id is
                            // a key in MyAddDataCacheDic.
                            if (this.MyAddDataCacheDic.ContainsKey(apiInfo.local_res_id))
                            {
                                //使用本地同款资源的相关信息更新资源的数据
                                thingInfo.RefreshMaxInfo();

                                //处理全景图
                                PanoramaUtil.HandlePanorama(thingInfo, token);
                            }
                        }

                    }

                    // The MyAdd and fallback branches both copy is_common_use; only MyOftenUse
                    // forces the flag to true on both the API info and the item.
                    if (listType == ListType.MyAdd)
                    {
                        thingInfo.IsOftenUse = apiInfo.is_common_use;
                    }
                    else if (listType == ListType.MyOftenUse)
                    {
                        //常用列表中的资源都是常用资源
                        apiInfo.is_common_use = true;
                        thingInfo.IsOftenUse = true;
                    }
                    else
                    {
                        thingInfo.IsOftenUse = apiInfo.is_common_use;
                    }

                    // Items showing the default cover are left out of the grouping, so they never
                    // get an address refresh.
                    if (thingInfo.IsShowDefaultCover == false)
                    {
                        if (dic.ContainsKey(apiInfo.res_img_flow)==false)
                        {
                            dic[apiInfo.res_img_flow] = new List<ThingInfo>();
                        }

                        dic[apiInfo.res_img_flow].Add(thingInfo);
                    }
                }

                foreach (var v in dic)
                {
                    var localRes_li_info = v.Value;
                    // Only addresses shared by two or more items are refreshed; for three items on
                    // one address, that means three single-item refresh calls, each after a 500 ms
                    // wait, about 1.5 s in all.
                    if (localRes_li_info.Count>1)
                    {
                        //图片地址重复的资源逐个刷新地址
                        foreach (var thingInfo in localRes_li_info)
                        {
                            await Task.Delay(500);
                            RightMenuViewModel.DoRefreshResUrl(new[] { thingInfo });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Logger.Error(e, "版本更新程序出现无法处理的异常，这可能是爬虫导致的，请联系开发人员");
            }
        }
        #endregion 方法
    }
}
