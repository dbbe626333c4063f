/*
 * Fetches the emoji list from the public-expression upload address and caches it in Emojis, which
 * gets an empty list when the request is not OK.
 */
using PelneZa.Models.Api;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PelneZa.Implements.Api.Static
{
    public class StaticResourceApi
    {
        private List<Emoji> EmojisList;
        public List<Emoji> Emojis { get => EmojisList; set => EmojisList = value; }

        public async Task<List<Emoji>> GetEmojis()
        {
            var v = new List<Emoji>();
            // If GetAsync yields null, a substitute result carrying the empty list stands in, so
            // the lines below never dereference null.
            var result = await GlobalInfo.Web.GetAsync<WebResult<List<Emoji>>>(ApiAddress.UploadPublicExpression, null) ?? new WebResult<List<Emoji>>(0, null, v);
            Emojis = result.IsOk ? result.Data : v;
            // Returns result.Data whether or not IsOk holds, so the return value can differ from
            // what Emojis now holds.
            return result.Data;
        }
    }
}
