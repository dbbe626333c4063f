/*
 * Sends one multipart POST that uploads the holder's new images along with its publish settings,
 * then turns the reply into a WebResult. The request headers come from helper values, and one
 * timestamp is shared by two of them. The form carries the text fields first. It then adds one
 * file part for each image whose id is zero, and an id field for every image. A non-success status
 * returns null.
 */
using Caliburn.Micro;
using Panorama.Models;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Timers;
using System.Threading.Tasks;
using PelneZa;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace Panorama.API
{
    public partial class PersonalPanorama : IPanorama
    {
        private sealed partial class ImageStateHolder
        {
            internal async Task<WebResult> UploadAsync()
            {
                //初始化httpclient，设置请求控制
                using var client = new HttpClient();

                // The 30-second limit covers the whole send, including streaming every file; a
                // timeout throws instead of returning null.
                client.Timeout = TimeSpan.FromSeconds(30);

                using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, PanoramaDetailUrl());

                // The timestamp is computed once so the headers added at 36 and 38 get the same
                // value.
                long timestamp = QuillHolder.Second(SpurHolder.D5ATYEK5Wr());
                request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10330), FoxtrotHolder.First());
                int accountValue = EstuaryHolder.Fourteenth(ForgeHolder.Instance(CrestHolder.Instance()));
                request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10356), accountValue.ToString());
                request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10380), FoxtrotHolder.Ej2TANP2Xu());
                request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10394), FoxtrotHolder.Third());
                request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10412), HeadlandHolder.Instance(timestamp));
                request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10428), KelpHolder.Fifth(ForgeHolder.Instance(CrestHolder.Instance())));
                request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10454), timestamp.ToString());

                request.Headers.Add("Token", "YOUR_API_TOKEN");

                MultipartFormDataContent form = new MultipartFormDataContent();

                //写入表单
                form.Add(new StringContent(name2), "token");
                form.Add(new StringContent(fC1ArLgon7.ToString()), "村级PID");
                form.Add(new StringContent(publishOfficial ? ResourceHost.ResourceLookup.D5kEwOrq2Q(10230) : ResourceHost.ResourceLookup.D5kEwOrq2Q(10224)), "状态码");
                form.Add(new StringContent(publishPrivate ? ResourceHost.ResourceLookup.D5kEwOrq2Q(10230) : ResourceHost.ResourceLookup.D5kEwOrq2Q(10224)), "项目ID");
                form.Add(new StringContent(uploadSource.ToString()), "行政区划ID");

                //添加图像表单
                var count = images.Count(i => i.id == 0);

                // This index counts only new images, so progress runs from 1 to count. For
                // example, ids [5, 0, 0] give a count of 2 and progress indexes 1 and 2.
                int imageUploadIndex = 0;
                foreach (var item in images)
                {
                    if (item.id == 0)
                    {
                        // The path must name a readable file; a missing file throws here, before
                        // anything is sent.
                        FileStream fileStream = new FileStream((string)item.img_url, FileMode.Open, FileAccess.Read);
                        ProgressHttpContent content = new ProgressHttpContent(imageUploadIndex + 1, count, fileStream, fileStream.Length, HNEA72T6b1)
                        {
                        };
                        form.Add(content, "image", OnyxHolder.zXRToed5VW(OnyxHolder.Third((string)item.img_url)));
                        imageUploadIndex++;
                    }
                    // Every image, new or existing, adds its id in list order. New images
                    // therefore appear as id 0, right after their file part.
                    form.Add(new StringContent(item.id.ToString()), "序号");
                }
                 

                request.Content = form;

                var response = await client.SendAsync(request);

                // The body is not read on failure, so callers must handle a null result.
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }

                string res = await response.Content.ReadAsStringAsync();


                // The raw body goes through MarlHolder.Second with a looked-up string before JSON
                // deserialization.
                return JsonHelper.JsonDeserialize<WebResult>(MarlHolder.Second(res, ResourceHost.ResourceLookup.D5kEwOrq2Q(10764)));
            }
        }

    }
}
