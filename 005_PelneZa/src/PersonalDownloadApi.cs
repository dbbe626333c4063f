/*
 * Sends the download-related requests for the personal download area. Each method builds a URL
 * from a UrlDownload endpoint or template, adds its parameters, and calls the shared
 * GlobalInfo.Web client, or ApiClient for the download log. Some methods let the client
 * deserialize the reply into a typed result. Others fetch raw text and read it here as dynamic
 * JSON, falling back to false, an empty list or a blank object. The methods share no state of
 * their own, and each call stands alone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using KuWebHelper;
using PelneZa;
using PelneZa.Models;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

namespace PelneZa
{
    /// <summary>
    /// 个人下载接口
    /// </summary>
    public class PersonalDownloadApi : DownloadApiBase
    {
        /// <summary>
        /// 批量设置资源文件状态接口
        /// </summary>
        /// <param name="downIds"></param>
        /// <param name="setFileType"></param>
        /// <returns></returns>
        public override async Task<WebResult> BatchSetResFileStatusAsync(string downIds,int setFileType)
        {
            // The type is turned into text, so both values travel as strings into ToParamString.
            var parsObj = new { ids = downIds, type = setFileType.ToString() };
            var param = parsObj.ToParamString();

            // BatchSetFileStatus ends in "?{0}", so the parameter string is placed after the
            // question mark.
            var url = string.Format(UrlDownload.BatchSetFileStatus,param);

            // Nothing is posted in the body; all the data rides in the URL query.
            return await GlobalInfo.Web.PostAsync<WebResult>(url, null);
        }

        /// <summary>
        /// 在线资源使用时增加使用量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override async Task<bool> UpdateResUseCountAsync(int id)
        {
            // The UpdateOnlineResUseCount template has no "?" before {0}, so it is written here.
            // For example, id 42 gives ".../UpdateOnlineResUseCount?id=42".
            var pars = $"?id={id}";
            var url = string.Format(UrlDownload.UpdateOnlineResUseCount,pars);
            var result = false;

            // A null or empty reply skips the parse and leaves the result false.
            var res = await GlobalInfo.Web.GetAsync<string>(url, null);
            if (!string.IsNullOrEmpty(res))
            {
                var res_obj = JsonConvert.DeserializeObject<dynamic>(res);
                // The dynamic comparison is true only when the reply's success value equals true.
                // Any other value leaves false.
                if (res_obj.success == true)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 素材分类接口
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public override List<PelneZa.Category> GetClassifyList(int typeId)
        {
            // The request sends no parameters of its own beyond what ToParamString makes from an
            // empty object.
            var url_set = new { }.ToParamString();

            var url = string.Format(UrlDownload.OnlineClassList,url_set);
            var res = GlobalInfo.Web.Get<string>(url, null, false);

            var result = new List<PelneZa.Category>();
            if (!string.IsNullOrEmpty(res))
            {
                var jsonObj = JsonConvert.DeserializeObject<dynamic>(res);
                // This is true only when success is present and converts to true. A missing or
                // false success gives an empty list.
                var parsRes = !(jsonObj.success == null || !(bool)jsonObj.success);
                if (parsRes)
                {
                    var data = jsonObj.data;
                    // Each element of data supplies a key and a label. They are assigned through
                    // dynamic, so conversion to the Category property types happens at run time.
                    foreach (var id in data)
                    {
                        var steteItem = new PelneZa.Category();
                        steteItem.CategoryID = id.key;
                        steteItem.CategoyName = id.label;
                       
                        result.Add(steteItem);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 查询已下载资源的数据
        /// </summary>
        /// <param name="parsParams"></param>
        /// <returns></returns>
        public override async Task<WebResult<List<DownloadDataResult>>> GetDownloadData(DownloadParams parsParams)
        {
            var url = UrlDownload.downloadhandle; 
            // The parameter object is posted as is, and the client builds the typed result from
            // the reply.
            var result = await GlobalInfo.Web.PostAsync<WebResult<List<DownloadDataResult>>>(url, parsParams);
            return result;
        }

        /// <summary>
        /// 下载日志接口
        /// </summary>
        /// <param name="start_time"></param>
        /// <returns></returns>
        public override async Task<List<int>> GetDownloadLog(long start_time)
        {
            var pars = new { start_time = start_time.ToString() };
            var url = UrlDownload.downloadLogUrl;
            var result = await ApiClient.PostAsync(url, pars);
            // The reply text must be a JSON array of integers, such as [3,7,12], or
            // deserialization throws.
            return JsonConvert.DeserializeObject<List<int>>(result);
            
        }

        /// <summary>
        /// 获取下载信息
        /// </summary>
        /// <returns></returns>
        public override async Task<PelneZa.Models.DownloadInfo> GetDownloadInfo(string llids)
        {
            var info = new PelneZa.Models.DownloadInfo();

            var queryParam = new { llids};

            // getDownInfo has no {0} placeholder, so the query is added through the ToParamString
            // overload that takes the URL.
            var url = UrlDownload.getDownInfo.ToParamString(queryParam);

            var res = await GlobalInfo.Web.GetAsync<string>(url, null);
            if (!string.IsNullOrEmpty(res))
            {
                // The parser fills info in place through ref. An empty reply returns the newly
                // constructed object unchanged.
                VersionFunc.AnalyzeDownloadInfo(ref info, res);
            }

            return info;
        }

        /// <summary>
        /// 设置置顶
        /// </summary>
        /// <returns></returns>
        public override Task<WebResult> SetResTop(int llid, int isTop)
        {
            // The query names are llid and istop, so isTop is renamed to lower case.
            var parsObj = new { llid,istop=isTop };
            var param = parsObj.ToParamString();
            var url = string.Format(UrlDownload.downResTop, param);
            // The client's task is returned directly, with no await here.
            return GlobalInfo.Web.PostAsync<WebResult>(url, null);
        }

        /// <summary>
        /// 下载标记
        /// </summary>
        /// <returns></returns>
        public override Task<WebResult> DownloadMark(object pars)
        {
            var url = UrlDownload.downloadMark;
            return GlobalInfo.Web.PostAsync<WebResult>(url, pars);
        }
    }
}
