/*
 * Wraps a set of HTTP endpoints for downloading resources and managing favourites, tags and
 * styles. Every method posts an object through ApiClient and parses the response text with JsonTo.
 * The abstract public members pair with protected overloads of the same name that also take an
 * endpoint URL, so a derived class can supply the address while the request body and parsing stay
 * here. The collection, tag and style methods are concrete and use fixed Apis constants. How a
 * failed call surfaces varies by method: some return null or false, and others return the parsed
 * WebResult unchecked for the caller to inspect.
 */
using PelneZa.Models;
using PelneZa.Models.Dto.Param;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelneZa
{
    public abstract class DownloadApiBase
    {
        public abstract Task<WebResult> BatchSetResFileStatusAsync(string downIds, int setFileType);

        public abstract Task<bool> UpdateResUseCountAsync(int id);

        public abstract List<Category> GetClassifyList(int typeId);

        public abstract Task<WebResult<List<DownloadDataResult>>> GetDownloadData(DownloadParams parsParams);

        public abstract Task<List<int>> GetDownloadLog(long start_time);

        public abstract Task<DownloadInfo> GetDownloadInfo(string llids);

        public abstract Task<WebResult> SetResTop(int llid, int isTop);
        //发送下载动作给内嵌动态网
        public abstract Task<WebResult> DownloadMark(Object pars);

        /// <summary>
        /// The request body carries downIds and setFileType under the keys downids and settype. The
        /// parsed WebResult comes back without a Status check, so callers must handle both a null
        /// result and a non-zero Status.
        /// </summary>
        protected async Task<WebResult> BatchSetResFileStatusAsync(string url, string downIds, int setFileType)
        {
            var pars = new
            {
                downids = downIds,
                settype = setFileType
            };
            var result = await ApiClient.PostAsync(url, pars);
            return result.JsonTo<WebResult>();
        }

        /// <summary>
        /// The call succeeds only if the response parses, Data is non-null and Status is 0. Any
        /// other outcome returns false, including a Status 0 response that has no Data.
        /// </summary>
        protected async Task<bool> UpdateResUseCountAsync(string url, int id)
        {
            var pars = new
            {
                Id = id
            };
            var data = await ApiClient.PostAsync(url, pars);
            var res = data.JsonTo<WebResult>();
            if (res == null || res.Data == null || res.Status != 0)
            {
                return false;

            }

            return true;
        }

        /// <summary>
        /// This is the one synchronous call here, and it blocks on ApiClient.Post rather than
        /// awaiting.
        /// </summary>
        protected List<Category> GetClassifyList(string url, int typeId)
        {
            var pars = new
            {
                TypeId = typeId
            };
            var data = ApiClient.Post(url, pars);
            var list = data.JsonTo<List<IdName>>();
            // If the body does not parse as a list and TypeId is positive, it is parsed again as a
            // single IdName and wrapped in a one-item list. For a TypeId of 0 or less there is no
            // such fallback.
            if (list == null && pars.TypeId > 0)
            {
                var re = data.JsonTo<IdName>();
                if (re != null)
                {
                    list = new List<IdName>();
                    list.Add(re);
                }
            }

            // Returns null rather than an empty list when neither parse produced anything, so
            // callers must check for null.
            if (list == null)
            {
                return null;
            }

            var categories = new List<Category>();
            // Each IdName becomes a Category built from its Id and Name, keeping the server's
            // order.
            foreach (var item in list)
            {
                categories.Add(new Category(item.Id, item.Name));
            }

            return categories;
        }

        /// <summary>
        /// The parameter order here is params first and url second, the reverse of the other
        /// protected overloads. parsParams is posted unchanged.
        /// </summary>
        protected async Task<WebResult<List<DownloadDataResult>>> GetDownloadData(DownloadParams parsParams, string url)
        {
            var result = await ApiClient.PostAsync(url, parsParams);
            return result.JsonTo<WebResult<List<DownloadDataResult>>>();
        }

        /// <summary>
        /// The start time is sent under the key Starttime.
        /// </summary>
        protected async Task<List<int>> GetDownloadLog(string url, long start_time)
        {
            var pars = new
            {
                Starttime = start_time
            };
            var result = await ApiClient.PostAsync(url, pars);
            var data = result.JsonTo<WebResult<List<int>>>();
            // A null parse and a null Data both give null. An empty list from the server is passed
            // through as empty.
            if (data == null || data.Data == null)
            {
                return null;
            }

            return data.Data;
        }


        protected async Task<DownloadInfo> GetDownloadInfo(string llids, string url)
        {
            // The anonymous member name llids becomes the request key, so renaming the parameter
            // changes the payload.
            var pms = new
            {
                llids
            };
            var result = await ApiClient.PostAsync(url, pms);
            var data = result.JsonTo<WebResult<DownloadInfo>>();
            if (data == null || data.Data == null)
            {
                return null;
            }

            return data.Data;
        }

        /// <summary>
        /// 添加动态壁纸收藏
        /// </summary>
        public async Task<bool> AddLoves(LLIDParams parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.COLLECT_ADD, parsParams);
            var data = result.JsonTo<WebResult>();

            // Only Status 0 counts as success, and Data is not checked here, unlike in
            // UpdateResUseCountAsync.
            if (data == null || data.Status != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 移除动态壁纸收藏
        /// </summary>
        public async Task<bool> RemoveLove(LLIDParams parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.COLLECT_DELETE, parsParams);
            var data = result.JsonTo<WebResult>();

            if (data == null || data.Status != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The inner Datas list is unwrapped from the CollectDataResult payload. The method returns
        /// null if the response or its Data is missing.
        /// </summary>
        public async Task<List<CollectTagInfo>> GetCollectTags(CollectParams parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.COLLECT_TAGS, parsParams);
            var data = result.JsonTo<WebResult<CollectDataResult<CollectTagInfo>>>();
            if (data == null || data.Data == null) { return null; }
            return data.Data.Datas;
        }

        public async Task<List<CollectTagDetails>> GetTagDetail(CollectDetailParams parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.COLLECT_DETAILS, parsParams);
            // This uses the CollectDataResult1 wrapper rather than CollectDataResult, so the two
            // detail and tag responses are parsed with different shapes.
            var data = result.JsonTo<WebResult<CollectDataResult1<CollectTagDetails>>>();
            if (data == null || data.Data == null) { return null; }
            return data.Data.Datas;
        }

        /// <summary>
        /// The tag-editing calls forward an untyped object as the body and return the parsed
        /// WebResult unchecked.
        /// </summary>
        public async Task<WebResult> AddTagDetail(object parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.ADD_TAG_DETAIL, parsParams);
            var data = result.JsonTo<WebResult>();
            return data;
        }

        public async Task<WebResult> DelTagDetail(object parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.DEL_TAG_DETAIL, parsParams);
            var data = result.JsonTo<WebResult>();
            return data;
        }

        /// <summary>
        /// 移动到其它标签(从原标签中移除该轮播图,将该轮播图添加到目的标签)
        /// </summary>
        public async Task<WebResult> MoveTagDetail(object parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.MOVE_TAG_DETAIL, parsParams);
            var data = result.JsonTo<WebResult>();
            return data;
        }

        public async Task<WebResult> EditTagName(object parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.EDIT_TAG_NAME, parsParams);
            var data = result.JsonTo<WebResult>();
            return data;
        }

        public async Task<WebResult<CollectTagId>> AddTag(object parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.ADD_TAG, parsParams);
            // On success, Data holds the CollectTagId of the newly added tag.
            var data = result.JsonTo<WebResult<CollectTagId>>();
            return data;
        }

        public async Task<WebResult> DelTag(object parsParams)
        {
            var result = await ApiClient.PostAsync(Apis.DEL_TAG, parsParams);
            var data = result.JsonTo<WebResult>();
            return data;
        }

        /// <summary>
        /// 获取样式列表
        /// </summary>
        public async Task<List<ModelStyleResult>> GetStyleList(bool isSu)
        {
            // isSu picks both the endpoint and the issu flag, which is 1 for true and 0 for false.
            string url = isSu ? Apis.GET_STYLE_SU : Apis.GET_STYLE;
            var pms = new
            {
                issu = isSu ? 1 : 0
            };
            var result = await ApiClient.PostAsync(url, pms);
            var data = result.JsonTo<WebResult<List<ModelStyleResult>>>();
            if (data == null || data.Data == null || data.Data == null)
            {
                return null;
            }

            List<ModelStyleResult> items = new List<ModelStyleResult>();

            // In su mode, only items whose Poster is non-empty and contains "amp.zip" are kept.
            // For example, three returned items with one matching Poster give a one-item list, and
            // no matches give an empty list rather than null.
            if (isSu)
            {
                foreach (var item in data.Data)
                {
                    if (!string.IsNullOrEmpty(item.Poster) && item.Poster.Contains("amp.zip"))
                    {
                        items.Add(item);
                    }
                }
                return items;
            }
            else
            {
                // Outside su mode, the server's list is returned unfiltered.
                return data.Data;
            }
        }

        /// <summary>
        /// 获取官方轻样式-一款
        /// </summary>
        public async Task<LightInfoResult> GetLigthtStyle()
        {
            var url = Apis.GET_LIGHT_Style;
            // The request body uses fixed platform and format values, and no caller input is sent.
            var pms = new
            {
                platform = "chrome",
                format = "json",
                equipment = ""
            };
            var result = await ApiClient.PostAsync(url, pms);
            var data = result.JsonTo<WebResult<LightInfoResult>>();
            if (data == null || data.Data == null)
            {
                return null;
            }

            return data.Data;
        }

        /// <summary>
        /// 设置动态壁纸置顶
        /// </summary>
        /// <param name="isTop">1置顶,0取消置顶</param>
        protected async Task<WebResult> SetResTop(string url, int llid, int isTop)
        {
            // The body keys are Id and IsTop, with isTop passed through as given.
            var pars = new
            {
                Id = llid,
                IsTop = isTop
            };
            var result = await ApiClient.PostAsync(url, pars);
            return result.JsonTo<WebResult>();
        }

        //发送下载动作给内嵌动态网
        protected async Task<WebResult> DownloadMark(string url, object pars)
        {
            // pars is posted unchanged, and the parsed WebResult is returned without a Status
            // check.
            var result = await ApiClient.PostAsync(url, pars);
            return result.JsonTo<WebResult>();
        }
    }
}
