/*
 * Fetches one page of dynamic history entries through the shared GlobalInfo.Web client.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa.Models.Api;

namespace PelneZa.Implements.Api.DynamicMessage
{
    public class PersonalDynamicApi : IDynamicApi
    {
        public async Task<List<DynamicData>> History(int index)
        {
            // Yields null when the GET returns no result.
            return (await GlobalInfo.Web.GetAsync<WebResult<List<DynamicData>>>("Dynamic/History/" + index, null))?.data;
        }
    }
}
