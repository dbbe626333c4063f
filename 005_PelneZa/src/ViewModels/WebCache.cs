using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 收藏夹的数据：经 <see cref="LykApi.GetDownloadApi"/> 的收藏接口读写
    /// </summary>
    public class WebCache
    {
        public static WebCache instance { get; } = new WebCache();

        public static WebCache Create() => instance;

        /// <summary>
        /// 标签改名
        /// </summary>
        public Task<WebResult> UpdateTag(DataPost post)
        {
            return LykApi.GetDownloadApi().EditTagName(new { user_token = LykApi.GetUserToken(), tag_id = post.tagId, tag_name = post.tagName });
        }

        /// <summary>
        /// 读取标签内的一页；isFirstPage 从第 0 页起，否则读 page 的下一页并经 nextPageCb 转换
        /// </summary>
        public async Task<List<ResDto>> GetDataList(CollectDetailParams page, bool isFirstPage, DataType type, DataPost post, Func<IEnumerable<ResDto>, List<ResDto>> nextPageCb = null)
        {
            page.user_token = LykApi.GetUserToken();
            page.tag_id = post.tagId;
            page.pageindex = isFirstPage ? 0 : page.pageindex + 1;
            if (page.pagecount <= 0)
            {
                page.pagecount = 50;
            }
            var details = await LykApi.GetDownloadApi().GetTagDetail(page) ?? new List<CollectTagDetails>();
            var list = details.Select(o => new ResDto
            {
                LLID = o.LLID,
                LLIDAlias = o.LLIDAlias,
                detail_url_alias = o.detail_url_alias,
                ResName = o.res_name,
                Img324Url = string.IsNullOrEmpty(o.Img324Url) ? o.res_img_324 : o.Img324Url,
                ResType = type
            }).ToList();
            if (!isFirstPage && nextPageCb != null)
            {
                return nextPageCb(list);
            }
            return list;
        }
    }
}
