/*
 * Wraps the server calls for panoramas. The upload builds its own HttpClient request with client
 * headers and a multipart form of the image files. The check, detail and delete calls post a small
 * anonymous body through the shared GlobalInfo.Web helper. Every method reads
 * GlobalInfo.IsEnterprise on each call to choose between the enterprise and standard URL sets. The
 * upload turns every outcome into a WebResult: the parsed body, or a fallback message for an empty
 * parse, a thrown exception or a non-success status.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models.Api;
using LocalManagement.Utils;

namespace LocalManagement.Apis
{
    public abstract class PanoramaApi
    {
        public static async Task<WebResult> UploadPanoramaAsync(string name, List<string> imgList     , int typeid = 1, bool publishofficial = false, bool publishprivate = false, int uploadsource = 1)
        {
            try
            {
                using HttpClient client = new HttpClient();
                // The send covers every image, not each file separately, so it is given no
                // overall time limit.
                client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, GlobalInfo.IsEnterprise ? UrlMyAddEnterprise.VrUpload : UrlMyAdd.VrUpload);
                // When no user info is loaded, the null reaches Convert.ToInt64 and becomes 0. The
                // same id is then sent in the headers both encrypted and as plain text.
                long userId = System.Convert.ToInt64(GlobalInfo.UserInfo?.userId);
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54160), ClientInfo.Platform);
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54186), ClientInfo.Current.Version.Major.ToString());
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54210), ClientInfo.DeviceId);
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54224), ClientInfo.DeviceName);
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54242), ClientInfo.Encrypt(userId));
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54258), ClientInfo.Current.Version.ToString());
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54284), userId.ToString());
                request.Headers.Add(ResourceStrings.ResourceLookup.GetResource(54316), ResourceStrings.ResourceLookup.GetResource(54344));
                using MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent();
                // The field names carry literal quote characters, so each part's
                // Content-Disposition name goes out already quoted.
                multipartFormDataContent.Add(new StringContent(name), "\"name\"");
                multipartFormDataContent.Add(new StringContent(typeid.ToString()), "\"typeid\"");
                multipartFormDataContent.Add(new StringContent(publishofficial ? "1" : "0"), "\"publishofficial\"");
                multipartFormDataContent.Add(new StringContent(publishprivate ? "1" : "0"), "\"publishprivate\"");
                multipartFormDataContent.Add(new StringContent(uploadsource.ToString()), "\"uploadsource\"");
                // Index is incremented before use, so ProgressHttpContent gets a 1-based position
                // out of the total. For three images, the second one is reported as 2 of 3.
                int index = 0;
                foreach (var item in imgList)
                {
                    index++;
                    var fileStream = new FileStream(item, FileMode.Open, FileAccess.Read);
                    // The file name is URL-encoded before it goes into the part's header. The
                    // stream length is read up front and passed along with the stream.
                    multipartFormDataContent.Add(new ProgressHttpContent(index, imgList.Count, fileStream, fileStream.Length, null), "\"img\"", HttpUtility.UrlEncode(Path.GetFileName(item)));
                    // One extra "0" field is added after each image part, so the form holds one
                    // per image.
                    multipartFormDataContent.Add(new StringContent("0"), ResourceStrings.ResourceLookup.GetResource(54570));
                }
                request.Content = multipartFormDataContent;
                HttpResponseMessage httpResponseMessage = await client.SendAsync(request);
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    // The raw response text goes through ResponseHelper.Clean before it is
                    // deserialised into a WebResult.
                    WebResult result = JsonHelper.JsonDeserialize<WebResult>(ResponseHelper.Clean(await httpResponseMessage.Content.ReadAsStringAsync(), ResourceStrings.ResourceLookup.GetResource(54594)));
                    if (result != null)
                    {
                        return result;
                    }
                    // A success status whose body parses to null still yields a result, with a
                    // fallback message.
                    return new WebResult
                    {
                        msg = ResourceStrings.ResourceLookup.GetResource(54630)
                    };
                }
            }
            catch (System.Exception e)
            {
                // Any failure lands here, such as a file that cannot be opened or a send that
                // fails. It is logged and returned as a message instead of being rethrown.
                GlobalInfo.Log.Error(e);
                return new WebResult
                {
                    msg = ResourceStrings.ResourceLookup.GetResource(54656),
                };
            }
            // Reached only when the server answered with a non-success status.
            return new WebResult
            {
                msg = "上传失败"
            };
        }

        public static async Task<WebResult<int>> CheckPanoramaAsync(int id)
        {
            // The helper's result is returned as it is, with no extra handling of failures.
            return await GlobalInfo.Web.PostAsync<WebResult<int>>(GlobalInfo.IsEnterprise ? UrlMyAddEnterprise.VrCheckCompositeStatus : UrlMyAdd.VrCheckCompositeStatus, new
            {
                id
            }, true);
        }

        public static async Task<WebResult<PanoramaDetailApiInfo>> GetPanoramaDetailAsync(int id)
        {
            return await GlobalInfo.Web.PostAsync<WebResult<PanoramaDetailApiInfo>>(GlobalInfo.IsEnterprise ? UrlMyAddEnterprise.VrDetail : UrlMyAdd.VrDetail, new
            {
                id
            }, true);
        }

        public static async Task<WebResult<bool>> DeletePanoramaAsync(List<int> ids)
        {
            // The ids go to the server as one comma-separated string. For example, [3, 7] becomes
            // "3,7", and an empty list becomes an empty string.
            return await GlobalInfo.Web.PostAsync<WebResult<bool>>(GlobalInfo.IsEnterprise ? UrlMyAddEnterprise.VrDelete : UrlMyAdd.VrDelete, new
            {
                id = string.Join(",", ids)
            }, true);
        }
    }
}
