using PelneZa.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 标签的请求：经 <see cref="LykApi.GetDownloadApi"/> 的标签接口
    /// </summary>
    public static class RequestManager
    {
        /// <summary>
        /// 某类资源的全部标签
        /// </summary>
        public static async Task<WebResult<List<CollectTagInfo>>> GetTagsByDataType(DataType dataType)
        {
            var list = await LykApi.GetDownloadApi().GetCollectTags(new CollectParams
            {
                user_token = LykApi.GetUserToken(),
                pageindex = 0,
                pagecount = 50,
                res_type = (int)dataType
            });
            return list == null ? WebResult<List<CollectTagInfo>>.Failed("") : new WebResult<List<CollectTagInfo>>(1, "", list);
        }

        /// <summary>
        /// 新建标签，返回新标签
        /// </summary>
        public static async Task<WebResult<CollectTagInfo>> AddTag(DataType dataType, string tagName)
        {
            var result = await LykApi.GetDownloadApi().AddTag(new { user_token = LykApi.GetUserToken(), tag_name = tagName, res_type = (int)dataType });
            if (result == null || !result.IsOk || result.data == null)
            {
                return WebResult<CollectTagInfo>.Failed(result?.msg);
            }
            return new WebResult<CollectTagInfo>(1, result.msg, new CollectTagInfo { TagId = result.data.TagId, TagName = tagName, TagType = dataType });
        }

        /// <summary>
        /// 把资源收藏到标签中（每个资源一次请求），返回未能收藏的资源的提示
        /// </summary>
        public static async Task<List<string>> AddToTag(int tagId, IEnumerable<PelneZa.Models.ResDto> ress)
        {
            var failures = new List<string>();
            foreach (var res in ress)
            {
                var added = await LykApi.GetDownloadApi().AddTagDetail(new { user_token = LykApi.GetUserToken(), tag_id = tagId, ll_id = res.LLID });
                if (added == null || !added.IsOk)
                {
                    failures.Add(added?.msg ?? "收藏失败");
                }
            }
            return failures;
        }

        /// <summary>
        /// 删除标签
        /// </summary>
        public static async Task<WebResult> DeleteTag(TagNode node)
        {
            return await LykApi.GetDownloadApi().DelTag(new { user_token = LykApi.GetUserToken(), tag_id = node.Id }) ?? WebResult.Failed("");
        }
    }
}
