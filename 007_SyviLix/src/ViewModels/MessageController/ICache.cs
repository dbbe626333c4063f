using Caliburn.Micro;
using PelneZa;
using PelneZa.Models.Api;
using SyviLix.ViewModels.Entities;
using SyviLix.ViewModels.Message;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 消息中心共用的数据：概要项列表、事件聚合器、日志，以及动态接口（经 <see cref="GlobalInfo.Web"/>）
    /// </summary>
    public class ICache
    {
        public static ICache Instance { get; } = new ICache();

        public static IEventAggregator EventAggregator => GlobalInfo.Aggregator;

        /// <summary>
        /// 消息中心的概要项
        /// </summary>
        public KaCles<SynopsisViewModel> SynopsisCard { get; } = new KaCles<SynopsisViewModel>();

        public IMgLog Logger => GlobalInfo.Log;

        /// <summary>
        /// 用户 uid 的第 page 页动态
        /// </summary>
        public static async Task<List<Entities.DynamicData>> GetItemDynamics(int uid, int page = 1)
        {
            return (await GlobalInfo.Web.GetAsync<WebResult<List<Entities.DynamicData>>>("Dynamic/Person/" + uid, new { page }))?.data;
        }

        /// <summary>
        /// 这条动态是否已收藏
        /// </summary>
        public static Task<WebResult<CollectCardsData>> GetIsCollectCard(DynamicsTypes type, int id)
        {
            return GlobalInfo.Web.GetAsync<WebResult<CollectCardsData>>("Dynamic/Collect/" + id, new { type });
        }

        /// <summary>
        /// 这条动态的点赞数据
        /// </summary>
        public static Task<WebResult<PraiseCardData>> GetItemPraiseCards(int id)
        {
            return GlobalInfo.Web.GetAsync<WebResult<PraiseCardData>>("Dynamic/Praise/" + id, null);
        }

        /// <summary>
        /// 帖子 fid 下的评论 id
        /// </summary>
        public static Task<WebResult<CommentData>> GetItemComment(int fid, int id)
        {
            return GlobalInfo.Web.GetAsync<WebResult<CommentData>>("Dynamic/Comment/" + fid + "/" + id, null);
        }
    }
}
