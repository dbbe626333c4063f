using Newtonsoft.Json;
using PelneZa;
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// The home page's requests on the shared ApiClient; each path is a setting, default as named here.
    /// </summary>
    public static class ApiClientExtensions
    {
        static readonly HttpClient Http = new HttpClient();

        public static string ToolsMarketingPath { get; set; } = "api/toolbox/marketing";

        public static string ActivityDetailPath { get; set; } = "activity/getActivityDataDetail";

        /// <summary>
        /// One page of the home feed for the search's type and page, from PageUrl.HomePageListUrl;
        /// null when the server sends no data.
        /// </summary>
        public static async Task<ResLstDto> GetHomePageLst(this ApiClient client, SearchResInfo search)
        {
            return (await client.PostAsync<WebResult<ResLstDto>>(PageUrl.HomePageListUrl, search))?.data;
        }

        /// <summary>
        /// Marketing blocks and shortcut tools of the tools panel, as one JSON object in data.
        /// </summary>
        public static Task<WebResult<object>> GetToolsMarketingAsync(this ApiClient client)
        {
            return client.GetAsync<WebResult<object>>(ToolsMarketingPath, null);
        }

        /// <summary>
        /// One activity with its campaigns, by id.
        /// </summary>
        public static Task<WebResult<Activity>> GetActivityAsync(this ApiClient client, int activityId)
        {
            return client.PostAsync<WebResult<Activity>>(ActivityDetailPath, new { activityId });
        }

        /// <summary>
        /// Multipart POST: each file path goes under its key, each public property of fields as a
        /// text part; the answer is read as WebResult&lt;T&gt;. A request that can't be sent (no server,
        /// timeout, empty or invalid address) gives a failed result, as ApiClient's requests do.
        /// </summary>
        public static async Task<WebResult<T>> HttpUploadFile<T>(this ApiClient client, string url, Dictionary<string, List<string>> files, object fields)
        {
            using (var content = new MultipartFormDataContent())
            {
                if (fields != null)
                {
                    foreach (var property in fields.GetType().GetProperties())
                    {
                        var value = property.GetValue(fields);
                        if (value != null)
                            content.Add(new StringContent(value.ToString()), property.Name);
                    }
                }
                if (files != null)
                {
                    foreach (var pair in files)
                    {
                        if (pair.Value == null)
                            continue;
                        foreach (var path in pair.Value)
                            content.Add(new ByteArrayContent(File.ReadAllBytes(path)), pair.Key, Path.GetFileName(path));
                    }
                }
                try
                {
                    using (var response = await Http.PostAsync(client.GetUrl(url, null), content).ConfigureAwait(false))
                    {
                        var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        return JsonConvert.DeserializeObject<WebResult<T>>(text);
                    }
                }
                catch (Exception e) when (ApiClient.SendFailed(e))
                {
                    return WebResult<T>.Failed(e.Message);
                }
            }
        }
    }
}
