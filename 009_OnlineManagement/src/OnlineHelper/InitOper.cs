using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa.Models;
using PelneZa.Models.DataBase;

namespace PelneZa.OnlineHelper
{
    /// <summary>
    /// The online image panel's access to resources: the page queries go to the edition's page
    /// API (LykApi.GetHomePageApi), the downloaded resources to its database.
    /// </summary>
    public static class InitOper
    {
        public static ResOperation ResOper { get; } = new ResOperation();

        public static DownLoadOperation DownLoadOper { get; } = new DownLoadOperation();

        public static bool IsLogin => GlobalInfo.UserInfo != null;
    }

    public class ResOperation
    {
        /// <summary>
        /// Downloaded resources matching the keyword.
        /// </summary>
        public Task<ResLstDto> SearchHaveLoadRes(SearchResInfo search)
        {
            return LykApi.GetHomePageApi().GetDownloadSearchKey(search);
        }

        /// <summary>
        /// Downloaded resources.
        /// </summary>
        public Task<ResLstDto> GetHaveLoadRes(SearchResInfo search)
        {
            return LykApi.GetHomePageApi().GetDownloadSearch(search);
        }

        /// <summary>
        /// Liked resources (the condition carries IsLove).
        /// </summary>
        public Task<ResLstDto> GetLikeRes(SearchResInfo search)
        {
            return LykApi.GetHomePageApi().GetOnlinePageForSearch(search);
        }

        /// <summary>
        /// A catalogue page.
        /// </summary>
        public Task<ResLstDto> GetResLst(SearchResInfo search)
        {
            return LykApi.GetHomePageApi().GetOnlinePageForSearch(search);
        }

        /// <summary>
        /// A keyword search.
        /// </summary>
        public Task<ResLstDto> SearchRes(SearchResInfo search)
        {
            return LykApi.GetHomePageApi().GetOnlinePageForSearch(search);
        }

        /// <summary>
        /// Browse history (kind 2: catalogue page, 3: keyword search): a plain stand-in that
        /// writes the record to the log.
        /// </summary>
        public void AddBrowseRecord(string ids, string typeName, int kind)
        {
            GlobalInfo.Log.Info($"browse {kind} {typeName}: {ids}");
        }
    }

    /// <summary>
    /// The downloads of this session: the finished ones once loaded, and the ones in progress by
    /// resource id.
    /// </summary>
    public class DownLoadOperation
    {
        readonly List<LLRes> loaded = new List<LLRes>();

        public bool IsLoadFinish { get; private set; }

        public ConcurrentDictionary<string, LLRes> DownLoadingDic { get; } = new ConcurrentDictionary<string, LLRes>();

        public IEnumerable<T> Where<T>(bool onlineLLResHaveLoad) where T : LLRes
        {
            return loaded.OfType<T>().ToList();
        }
    }
}
