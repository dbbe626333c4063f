/*
 * Wraps the collection web endpoints for resources and their classify groups. Each method picks
 * the enterprise or standard URL set from GlobalInfo.IsEnterprise at call time, posts a JSON body
 * through the shared GlobalInfo.Web client and hands back the deserialized reply. Resource methods
 * add, move, batch-add, delete or move liked items into a group, and classify methods list,
 * create, delete, rename and reorder groups. The class keeps no per-call state.
 */
using PelneZa;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace LocalManagement.Apis.Collect
{
    public class CollectApi : Interfaces.ICollectApi
    {
        /// <summary>
        /// Static, so one reference is shared across the assembly; nothing in this class assigns
        /// it.
        /// </summary>
        static internal CollectApi Instance;
        
        public async Task<WebResult<PageData<Models.Api.ResApiInfo>>> GetResListAsync(Models.Api.ListParamInfo paramInfo)
        {
            // The request body is whatever paramInfo.GetDictionary() returns, so a null paramInfo
            // throws before any request is sent.
            var json = await GlobalInfo.Web.PostJsonAsync<WebResult<PageData<Models.Api.ResApiInfo>>>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.ResList : UrlCollect.ResList, paramInfo.GetDictionary());

            return json;
        }

        public async Task<WebResult> AddResAsync(string llIds, int id)
        {
            // Anonymous-object property names become the JSON keys, so this posts {"llIds": ...,
            // "id": ...}, with llIds passed through as an unparsed string.
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.AddRes : UrlCollect.AddRes, new { llIds, id });

            return res;
        }

        public async Task<WebResult> MoveResAsync(string llIds, int id, int toId)
        {
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.MoveRes : UrlCollect.MoveRes, new { llIds, id, toId });

            return res;
        }

        public async Task<WebResult> BatchAddResAsync(string llIds, string ids)
        {
            // Unlike the single-item calls, the target groups travel as one string, ids, instead
            // of an int id.
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.BatchAddRes : UrlCollect.BatchAddRes, new { llIds, ids });

            return res;
        }

        public async Task<WebResult> DeleteResAsync(string llIds, int id)
        {
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.DelRes : UrlCollect.DelRes, new { llIds, id });

            return res;
        }

        public async Task<WebResult> LikeMoveToCollectAsync(string llIds, int id)
        {
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.LikeMoveToCollect : UrlCollect.LikeMoveToCollect, new { llIds, id });

            return res;
        }

        public async Task<List<Models.V2.Api.FavoritesInfo>> GetClassifyListAsync(PelneZa.DataType dataType)
        {
            // The enum is cast to int, so dataType goes out as its numeric value.
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult<List<Models.V2.Api.FavoritesInfo>>>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.ClassList : UrlCollect.ClassList, new { dataType = (int)dataType });

            // A null reply or null data yields an empty list, so callers cannot tell a failed
            // request from a group list with no entries.
            return res?.data ?? new List<Models.V2.Api.FavoritesInfo>();
        }

        public async Task<WebResult<Models.V2.Api.FavoritesInfo>> AddClassifyAsync(PelneZa.DataType dataType, string name)
        {
            var d = new Dictionary<string, object>() { { "dataType", (int)dataType }, { "name", name } };

            var res = await GlobalInfo.Web.PostJsonAsync<WebResult<Models.V2.Api.FavoritesInfo>>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.AddClass : UrlCollect.AddClass, d);

            return res;
        }

        public async Task<WebResult> DeleteClassifyAsync(int id)
        {
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.DelClass : UrlCollect.DelClass, new { id });

            return res;
        }

        public async Task<WebResult> ModifyClassifyNameAsync(int id, string newName)
        {
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.EditClassName : UrlCollect.EditClassName, new { id, newName });

            return res;
        }

        public async Task<WebResult> MoveClassifyAsync(int id, bool isUp)
        {
            // This endpoint expects "classId" rather than "id", and the direction as text, e.g. id
            // 5 with isUp false posts {"classId": 5, "dir": "down"}.
            var d = new Dictionary<string, object>() { { "classId", id }, { "dir", isUp ? "up" : "down" } };
            var res = await GlobalInfo.Web.PostJsonAsync<WebResult>(GlobalInfo.IsEnterprise ? UrlCollectEnterprise.MoveClass : UrlCollect.MoveClass, d);

            return res;
        }
    }
}
