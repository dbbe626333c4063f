/*
 * Fetches resource lists in one of two ways. If no search image is given, the list parameters are
 * posted to the keyword search URL when a keyword is set, or to the plain list URL when it is not.
 * If a search image is given, it goes through a SearchImageCall as a file field, with the same
 * parameters sent as form fields. The second method fetches per-type entries for a DataType and
 * turns each loosely typed row into a (Type, Value) pair.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
	public partial class PersonalMyAddApi : IMyAddApi
    {

        /// <summary>以图搜图</summary>
        /// <param name="paramInfo">参数信息</param>
        /// <returns>结果列表</returns>
        public async Task<List<ResApiInfo>> SearchAsync(ListParamInfo paramInfo)
        {
            WebResult<List<ResApiInfo>> vos;
            if (string.IsNullOrEmpty(paramInfo.SearchImage))
            {
                // A null or empty keyword uses ResList, and any other keyword switches to
                // SearchResList.
                var url = string.IsNullOrEmpty(paramInfo.Keyword) ? UrlMyAdd.ResList : UrlMyAdd.SearchResList;
                vos = await GlobalInfo.Web.PostAsync<WebResult<List<ResApiInfo>>>(url, paramInfo.GetDictionary(), true);
            }
            else
            {
                var searchCall = new SearchImageCall();
                // The file field name comes from a resource lookup, and its single value is the
                // search image taken from paramInfo.
                searchCall.fileFields = new Dictionary<string, List<string>>
                {
                    { (string)ResourceStrings.ResourceLookup.GetResource(54818), new List<string> { paramInfo.SearchImage } }
                };
                searchCall.formFields = paramInfo.GetDictionary();
                vos = await Task.Run<WebResult<List<ResApiInfo>>>(searchCall.SearchImageAsync);
            }
            // Callers never receive null: a missing response, missing data or a result that is not
            // IsOk all become an empty list.
            if (vos == null || vos.data == null || !vos.IsOk) return new List<ResApiInfo>();
            return vos.data;
        }

        /// <summary>获取关联未分配相似数量列表</summary>
        /// <param name="dataType">要查询的项目</param>
        /// <returns>列表</returns>
        public async Task<List<Tuple<int, string>>> GetNumListAsync(DataType dataType)
        {
            var vos = await GlobalInfo.Web.PostAsync<WebResult<List<object>>>(UrlMyAdd.GetListByType, new { Type = (int)dataType }, true);
            if (vos == null || vos.data == null) return new List<Tuple<int, string>>();
            // Type is read as an object, converted to a string and parsed by int.Parse, so a
            // non-numeric Type throws; a row with Type 3 and Value "12" becomes (3, "12").
            return vos.data.Select(x => Tuple.Create(int.Parse(CoreUtil.GetProperty<object>(x, "Type").ToString()), CoreUtil.GetProperty<object>(x, "Value").ToString())).ToList();
        }
    }
}
