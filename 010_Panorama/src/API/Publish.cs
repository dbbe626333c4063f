using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Panorama.Models;
using PelneZa;
using PelneZa.Net;

namespace Panorama.API
{
    /// <summary>
    /// Enterprise upload of a new panorama: one multipart POST with the local images (each a
    /// ProgressHttpContent), the library image ids and the panorama's fields. Progress is handed
    /// on as (percent, part index, part count), the order the personal upload uses too.
    /// </summary>
    public static class Publish
    {
        static readonly HttpClient client = new HttpClient();

        public static async Task<WebResult> GenerateProject(string name, int typeid, List<PanoramaDataImage> imgs, bool publishofficial, bool publishprivate, int uploadsource, Action<double, int, int> progress)
        {
            var form = new MultipartFormDataContent();
            var files = imgs.Where(w => w.id == 0).ToList();
            for (int i = 0; i < files.Count; i++)
            {
                var stream = File.OpenRead(files[i].loaclUrl);
                form.Add(new ProgressHttpContent(i + 1, files.Count, stream, stream.Length, (percent, total, index) => progress(percent, index, total)), "img", files[i].fileName);
            }
            form.Add(new StringContent(string.Join(",", imgs.Where(w => w.id != 0).Select(w => w.id))), "libraryids");
            form.Add(new StringContent(name), "name");
            form.Add(new StringContent(typeid.ToString()), "typeid");
            form.Add(new StringContent(publishofficial ? "true" : "false"), "publishofficial");
            form.Add(new StringContent(publishprivate ? "true" : "false"), "publishprivate");
            form.Add(new StringContent(uploadsource.ToString()), "uploadsource");

            using (var message = new HttpRequestMessage(HttpMethod.Post, EnterprisePanorama.PanoramaUploadUrl))
            {
                if (!string.IsNullOrEmpty(GlobalInfo.UserToken))
                    message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GlobalInfo.UserToken);
                message.Content = form;
                using (var reply = await client.SendAsync(message))
                {
                    return Response.Parse(await reply.Content.ReadAsStringAsync());
                }
            }
        }
    }
}
