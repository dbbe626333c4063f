/*
 * Uploads a panorama object to the enterprise endpoint as one multipart POST. The settings go in
 * as text fields, and images whose id is 0 are streamed from their local paths as file parts.
 * Other images are referenced by text fields holding their order value. Each file part gets its
 * position among the new files and the progress callback. A success response is deserialized into
 * a WebResult; anything else yields null.
 */
using PelneZa;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Panorama.API
{
    public partial class EnterprisePanorama : IPanorama
    {
        public async Task<WebResult> UploadObjAsync(string Description, int Index, bool IsPublic, bool IsDraft, int Quality, List<PanoramaDataImage> Images, Action<double, int, int> ProgressCallback)
        {
            try
            {
                using HttpClient httpClient = new HttpClient();
                // The timeout covers the whole send, uploads included. If it elapses, the
                // cancellation is caught below and the method returns null.
                httpClient.Timeout = TimeSpan.FromSeconds(30.0);
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage(new HttpMethod("POST"), $"{ApiAddress.Main}/api/v1/enterprise_panorama_object");
                httpRequestMessage.Headers.Add("tags", "normeno_201");
                using var content = new MultipartFormDataContent();
                content.Add(new StringContent(Description), "title1");
                content.Add(new StringContent(Index.ToString()), "time");
                content.Add(new StringContent(IsPublic ? "true" : "false"), "isDefault");
                content.Add(new StringContent(IsDraft ? "true" : "false"), "isNeedZoom");
                content.Add(new StringContent(Quality.ToString()), "dpi");
                int counter = 0;
                // Counting only new images lets each file part know its position among the files
                // actually uploaded. For example, images with ids 0, 5, 0 give positions 1 of 2
                // and 2 of 2.
                int nsetCount = Images.Count((d) => d.id == 0);
                foreach (var d in Images)
                {
                    if (d.id == 0)
                    {
                        var obj = new FileStream(d.loaclUrl, FileMode.Open, FileAccess.Read);
                        var progress = new ProgressHttpContent(counter + 1, nsetCount, obj, obj.Length, ProgressCallback);
                        content.Add(progress, "obj", Path.GetFileName(d.loaclUrl));
                        ++counter;
                    }
                    else
                        content.Add(new StringContent(d.order.ToString()), "imageIds");
                }
                httpRequestMessage.Content = content;
                using HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);
                // Only a success status reaches deserialization. Any other status falls through to
                // the null return.
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    return PelneZa.JsonHelper.JsonDeserialize<PelneZa.WebResult>(json);
                }
            }
            catch { }
            // Reached on a non-success status or on any exception, because the empty catch
            // swallows everything, so callers must check for null.
            return null;
        }
    }
}
