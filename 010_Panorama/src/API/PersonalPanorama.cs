/*
 * Wraps the personal backstage HTTP API for panorama works. Each public method builds a request
 * for one endpoint under ApiAddress.Main, sends it through HttpTool, and turns the reply into a
 * WebResult with JsonToWebResult.Do. Most calls post a JSON body; PanoramaDetail uses a GET query
 * string, and PanoramaUpload posts multipart form data while reporting progress. A reply counts as
 * success only when its code is positive; on failure, methods return a Failed result with the
 * server message, null, -1, an empty page or the parsed reply as is. Batch calls send their ids as
 * one comma-separated string.
 */
using PelneZa;
using Newtonsoft.Json.Linq;
using Panorama.API;
using Panorama.Models;
using Panorama.Utils;
using Panorama.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Panorama.API
{
    public partial class PersonalPanorama : IPanorama
    {
        /// <summary>
        /// Every URL is an expression-bodied property, so it is rebuilt from ApiAddress.Main on
        /// each read and a changed base address applies to the next call.
        /// </summary>
        private static string _panoramaClass => $"{ApiAddress.Main}/VirtualMember/Backstage/PanoramaClass";
        private static string PanoramaListUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/PanoramaList";
        private static string PanoramaDetailUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/PanoramaDetail";
        private static string PanoramaUploadUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/PanoramaUpload";
        private static string CheckCompositingUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/CheckCompositing";
        private static string PanoramaLibraryUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/PanoramaLibrary";
        private static string TextAdUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/TextAd";
        private static string GetSettingUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/GetSetting";
        private static string SaveSettingUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/SaveSetting";
        private static string PanoramaInformationUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/PanoramaInfomation";
        private static string SavePanoramaInformationUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/SavePanoramaInfomation";
        private static string LogoAndQrcodeHistoryUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/GetLogoAndQrcodeHistory";
        private static string SetLanguageUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/SetLanguage";
        private static string SetWatermarkUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/SetWatermark";
        private static string SetPhoneDisplayUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/SetPhoneDisplay";
        private static string SetPasswordUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/SetPassword";
        private static string PublishToPrivateUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/PublishToPrivate";
        private static string PublishToOfficialUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/PublishToOfficial";
        private static string DeleteUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/Delete";
        private static string IgnoreUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/Ignore";
        private static string DeletePanoramaLibraryUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/DeletePanoramaLibrary";
        private static string CopyUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/Copy";
        private static string CopyCountUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/CopyCount";
        private static string DisplaySettingUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/DisplaySetting";
        private static string SetBurnTimeUrl => $"{ApiAddress.Main}/VirtualMember/Backstage/SetBurnTime";

        #region 作品

        //分类列表
        public async Task<WebResult<List<PanoramaType>>> PanoramaClass()
        {
            // Categories are fetched by posting the member id as "authorization", read from the
            // current signed-in user (none on an offline start: sent empty, the answer fails).
            string url = $"{_panoramaClass}";
            JObject jo = new JObject() {
                { "authorization", GlobalInfo.UserInfo?.userId }
            };
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            // Only a positive code counts as success; the data token is turned back into JSON text
            // and deserialized into the category list.
            if (result.code > 0)
            {
                return new WebResult<List<PanoramaType>>(result.code, result.msg, Newtonsoft.Json.JsonConvert.DeserializeObject<List<PanoramaType>>(result.data.ToString()));
            }
            else
            {
                // A failed reply keeps only the server message, so the result carries no list.
                return WebResult<List<PanoramaType>>.Failed(result.msg);
            }
        }

        /// <summary>
        /// 获取作品列表
        /// </summary>
        /// <param name="typeid">分类时（0=全部，1=其他）</param>
        /// <param name="memberid">会员号</param>
        /// <param name="starttime">查询开始时间（0=全部）</param>
        /// <param name="endtime">查询截止时间（0=全部）</param>
        /// <param name="pageindex"></param>
        /// <param name="pagecount"></param>
        /// <param name="keyword">关键词查询</param>
        /// <returns></returns>
        public async Task<WebPageResult<PanoramaData>> PanoramaList(int typeid, int memberid, long starttime, long endtime, int pageindex, int pagecount, string keyword = "")
        {
            // The interpolation only copies the property value; all filters travel in the JSON
            // body, not in the query string.
            string url = $"{PanoramaListUrl}";

            JObject jo = new JObject
            {
                { "typeid", typeid },
                { "memberid", memberid },
                { "starttime",starttime },
                { "endtime", endtime },
                { "pageindex", pageindex },
                { "pagecount", pagecount },
                { "keyword", keyword }
            };
            // An empty keyword is still sent as an empty string, because the default parameter
            // value is "" rather than null.
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                // On success the data object must hold an "Items" array and a "Total" value; Total
                // is parsed with Int32.Parse, so a non-integer throws. For example, Items with 20
                // entries and Total 135 give one page of 20 with 135 as the overall count for
                // paging.
                return new WebPageResult<PanoramaData>(result.code, result.msg, Newtonsoft.Json.JsonConvert.DeserializeObject<List<PanoramaData>>(result.data["Items"].ToString()), Int32.Parse(result.data["Total"].ToString()));
            }
            else
            {
                // Failure still returns an empty list rather than null, so callers can enumerate
                // Items without a null check.
                return WebPageResult<PanoramaData>.Failed(result.msg, new System.Collections.Generic.List<PanoramaData>());
            }
        }

        /// <summary>
        /// 获取作品详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<PanoramaData> PanoramaDetail(int id)
        {
            // The id goes in the query string of a GET, for example id 15 gives
            // "…/PanoramaDetail?id=15".
            string url = $"{PanoramaDetailUrl}?id=" + id;
            var result = JsonToWebResult.Do(await HttpTool.GetAsync(url));
            if (result.code > 0)
            {
                // The data token is converted straight into PanoramaData without an intermediate
                // string.
                return result.data.ToObject<PanoramaData>();
            }
            else
            {
                // Any non-positive code yields null, so callers must null-check the work before
                // using it.
                return null;
            }
        }

        /// <summary>
        /// 上传作品
        /// </summary>
        /// <param name="name"></param>
        /// <param name="typeid"></param>
        /// <param name="imgs"></param>
        /// <param name="publishofficial"></param>
        /// <param name="publishprivate"></param>
        /// <param name="uploadsource"></param>
        /// <returns></returns>
        public async Task<WebResult> PanoramaUpload(string name, int typeid, List<PanoramaDataImage> imgs, bool publishofficial, bool publishprivate, int uploadsource, Action<double, int, int> progress)
        {
            string url = $"{PanoramaUploadUrl}";

            System.Net.Http.MultipartFormDataContent multipartFormDataContent = new System.Net.Http.MultipartFormDataContent();
            // Only images whose id is 0 are added to the form; images that already carry a server
            // id are left out of the upload entirely.
            var fds = imgs.Where(w => w.id == 0);

            foreach (var item in fds)
            {
                if (item.needupload)
                {
                    // Each part is named by the image's order number, so the order of images in
                    // the work is carried by the part names rather than by their position in the
                    // form. The local file is streamed with its fileName attached as a file part.
                    multipartFormDataContent.Add(new System.Net.Http.StreamContent(System.IO.File.OpenRead(item.loaclUrl)), item.order.ToString(), item.fileName);
                }
                else
                {
                    // Images that do not need uploading are still sent from the same local path,
                    // but through ReferenceContent, which gives the part no file name and a JSON
                    // content type.
                    multipartFormDataContent.Add(new ReferenceContent(item.loaclUrl), item.order.ToString());
                }
            }

            JObject jo = new JObject();
            jo.Add("name", name);
            jo.Add("typeid", typeid);
            jo.Add("publishofficial", publishofficial);
            jo.Add("publishprivate", publishprivate);
            jo.Add("uploadsource", uploadsource);

            // Scalar fields are copied out of the JObject as plain string parts; a string value
            // goes out as its raw text, without JSON quotes.
            foreach (var item in jo.Properties())
            {
                multipartFormDataContent.Add(new System.Net.Http.StringContent(item.Value.ToString()), item.Name);
            }

            // The progress callback receives the fraction done and the byte counts, which are
            // narrowed to int through ToInt32 before being handed on as (progress, transferred,
            // total).
            var posturl = HttpTool.PostWithProgress(url, multipartFormDataContent, (post) =>
            {
                progress(post.Progress, post.BytesTransferred.ToInt32(), post.TotalBytesToTransfer.ToInt32());
            });
            string result = await posturl;
            // The upload reply is returned as parsed, with no check of its code, so the caller
            // decides what a failed upload means.
            var res = JsonToWebResult.Do(result);


            return res;
        }

        /// <summary>
        /// 查询作品合成状态，用来查询作品上传后，作品图片是否在合成中
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<int> PanoramaCheckCompositing(int id)
        {
            string url = $"{CheckCompositingUrl}";
            //名称                 类型       说明
            //id                   string      作品ID,多个id 使用英文逗号隔开

            JObject jo = new JObject();
            // A single integer id is posted here, although the endpoint accepts a comma-separated
            // list.
            jo.Add("id", id);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                // On success the positive code itself is returned rather than any data, so the
                // code value is the result the caller reads.
                return result.code;
            }
            else
            {
                // Every non-positive reply collapses to -1, which loses the server's own failure
                // code and message.
                return -1;
            }
        }
        /// <summary>
        /// 素材库列表，暂不开放editing editor editingtime四个属性
        /// </summary>
        /// <param name="pageindex"></param>
        /// <param name="pagecount"></param>
        /// <returns></returns>
        public async Task<WebResult<List<Footage>>> PanoramaLibrary(int pageindex, int pagecount)
        {
            string url = $"{PanoramaLibraryUrl}";

            JObject jo = new JObject();
            jo.Add("pageindex", pageindex);
            jo.Add("pagecount", pagecount);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                // A successful reply replaces the server message with the fixed text "成功"; the
                // data is deserialized into the footage list.
                return new WebResult<List<Footage>>(result.code, "成功", Newtonsoft.Json.JsonConvert.DeserializeObject<List<Footage>>(result.data.ToString()));
            }
            else
            {
                return WebResult<List<Footage>>.Failed(result.msg);
            }
        }

        /// <summary>
        /// 获取文字广告信息
        /// </summary>
        /// <returns></returns>
        public async Task<WebResult<Advertising>> TextAd()
        {
            string url = $"{TextAdUrl}";
            JObject jo = new JObject();
            // GlobalInfo.UserInfo is dereferenced directly here, so a signed-in user must be set
            // before this call.
            jo.Add("authorization", GlobalInfo.UserInfo.userId);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return new WebResult<Advertising>(result.code, result.msg, Newtonsoft.Json.JsonConvert.DeserializeObject<Advertising>(result.data.ToString()));
            }
            else
            {
                return WebResult<Advertising>.Failed(result.msg);
            }
        }
        /// <summary>
        /// 作品设置信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<WebResult> GetSettings(int id)
        {
            // The reply's data stays JSON; callers read the settings from it.
            string url = null;
            // The URL and body are declared first and assigned afterwards; the request itself is
            // the same single-id post used by the other setting calls.
            JObject jo = null;
            url = $"{GetSettingUrl}";
            jo = new JObject();
            jo.Add("id", id);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// 作品保存配置信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="language"></param>
        /// <param name="autorotate"></param>
        /// <param name="speed"></param>
        /// <param name="openshow"></param>
        /// <param name="preview"></param>
        /// <returns></returns>
        public async Task<WebResult> SaveSettings(List<int> ids, int language, bool autorotate, int speed, bool openshow, bool preview)
        {
            string url = $"{SaveSettingUrl}";
            JObject jo = new JObject();
            // The ids are joined with commas into one string, for example [3, 7, 12] gives
            // "3,7,12", and an empty list gives "".
            jo.Add("id", string.Join(",", ids.ToArray()));
            jo.Add("language", language);
            jo.Add("autorotate", autorotate);
            jo.Add("speed", speed);
            jo.Add("openshow", openshow);
            jo.Add("preview", preview);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                // Success returns the parsed reply unchanged, so its data stays available to the
                // caller.
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// 获取作品的详细信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<WebResult> GetPanoramaInfomation(int id)
        {
            string url = $"{PanoramaInformationUrl}";
            JObject jo = new JObject();
            // Only the work id is posted; the detailed information comes back in the data of the
            // unchanged reply.
            jo.Add("id", id);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }


        /// <summary>
        /// 保存作品详细信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="description"></param>
        /// <param name="authorname"></param>
        /// <param name="phone"></param>
        /// <param name="wechat"></param>
        /// <param name="qrcode"></param>
        /// <param name="logo"></param>
        /// <returns></returns>
        public async Task<WebResult> SavePanoramaInfomation(int userid, int id, string name, int type, string description, string authorname, string phone, string wechat, HistoryImg qrcode, HistoryImg logo)
        {
            string url = $"{SavePanoramaInformationUrl}";
            JObject jo = new JObject();
            // The userid parameter is sent under the key "userLogId".
            jo.Add("userLogId", userid);
            jo.Add("id", id);
            jo.Add("name", name);
            jo.Add("type", type);
            jo.Add("description", description);
            jo.Add("authorname", authorname);
            jo.Add("phone", phone);
            jo.Add("wechat", wechat);
            // The QR code and logo are optional: when one is null, neither its source id nor its
            // url key appears in the body.
            if (qrcode != null)
            {
                // A chosen history image sends both its record id and its url.
                jo.Add("qrcodesourceid", qrcode.id);
                jo.Add("qrcode", qrcode.url);
            }
            if (logo != null)
            {
                jo.Add("logosourceid", logo.id);
                jo.Add("logo", logo.url);
            }
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// 获取LOGO及二维码的历史记录
        /// </summary>
        /// <returns></returns>
        public async Task<WebResult> GetLogoAndQrcodeHistory()
        {
            string url = $"{LogoAndQrcodeHistoryUrl}";
            // This request posts no body; the endpoint receives only the URL.
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// 设置阅后即焚
        /// </summary>
        /// <param name="id"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public async Task<WebResult> SetBurnTime(int id, int time)
        {
            string url = $"{SetBurnTimeUrl}";
            // The single id is wrapped in a list and joined, so "id" is sent as a string in the
            // same shape as the batch endpoints, for example 42 gives "42".
            System.Collections.Generic.List<int> ids = new List<int>() { id };
            JObject jo = new JObject();
            jo.Add("id", string.Join(",", ids.ToArray()));
            jo.Add("time", time);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            // The reply is returned without a code check, so a failure keeps whatever code and
            // message the server sent.
            return result;
        }

        /// <summary>
        /// 设置是否显示电话
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="display"></param>
        /// <returns></returns>
        public async Task<WebResult> SetPhoneDisplay(List<int> ids, bool display)
        {
            string url = $"{SetPhoneDisplayUrl}";
            JObject jo = new JObject();
            jo.Add("id", string.Join(",", ids.ToArray()));
            // The display flag is sent as the integer 1 or 0, not as a JSON boolean.
            jo.Add("phone", display ? 1 : 0);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// 设置作品密码
        /// </summary>
        /// <param name="id">多个会员号,使用英文逗号隔开</param>
        /// <param name="encrypt">加密操作</param>
        /// <param name="password">加密密码</param>
        /// <returns></returns>
        public async Task<WebResult> SetPassword(List<int> ids, bool encrypt, string password = "")
        {
            string url = $"{SetPasswordUrl}";
            JObject jo = new JObject();
            jo.Add("id", string.Join(",", ids.ToArray()));
            jo.Add("encrypt", encrypt);
            // The password is always sent, as "" by default, even when encrypt is false.
            jo.Add("password", password);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }


        /// <summary>
        /// 发布到官方
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<WebResult> PublishToOfficial(List<int> ids, bool release)
        {
            string url = $"{PublishToOfficialUrl}";
            JObject jo = new JObject();
            jo.Add("id", string.Join(",", ids.ToArray()));
            // The release flag chooses between publishing and withdrawing the selected works in
            // one request.
            jo.Add("release", release);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }
        /// <summary>
        /// 公开到小程序
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<WebResult> PublishToPrivate(List<int> ids, bool release)
        {
            string url = $"{PublishToPrivateUrl}";
            JObject jo = new JObject();
            jo.Add("id", string.Join(",", ids.ToArray()));
            // Same request shape as PublishToOfficial; only the endpoint differs.
            jo.Add("release", release);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// 删除作品
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<WebResult> Delete(List<int> ids)
        {
            string url = $"{DeleteUrl}";
            JObject jo = new JObject();
            // The member id is read from GlobalInfo.UserInfo without a null check, so a signed-in
            // user is required.
            jo.Add("authorization", GlobalInfo.UserInfo.userId);
            jo.Add("id", string.Join(",", ids.ToArray()));
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            // The reply is returned unchanged, so the caller checks the code itself.
            return result;
        }

        /// <summary>
        /// Asks the server to ignore one work; unlike Delete, a missing user sends a null
        /// authorization instead of throwing.
        /// </summary>
        public async Task<WebResult> Ignore(int id)
        {
            string url = $"{IgnoreUrl}";
            JObject jo = new JObject();
            jo.Add("authorization", GlobalInfo.UserInfo?.userId);
            jo.Add("id", id);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            return result;
        }

        /// <summary>
        /// 删除素材库
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<WebResult> DeletePanoramaLibrary(int id)
        {
            string url = $"{DeletePanoramaLibraryUrl}";
            JObject jo = new JObject();
            // This also dereferences GlobalInfo.UserInfo directly, so a signed-in user is
            // required.
            jo.Add("authorization", GlobalInfo.UserInfo.userId);
            jo.Add("id", id);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            return result;
        }

        /// <summary>
        /// 复制作品
        /// </summary>
        /// <param name="id">复制的作品ID</param>
        /// <param name="name">复制的作品名称</param>
        /// <param name="copytype">0=个人11=机构,20小程序</param>
        /// <param name="companyid">当copytype=11时需选择的负责人会员号</param>
        /// <returns></returns>
        public async Task<WebResult> Copy(int id, string name, int copytype = 0, int? companyid = 0)
        {
            string url = $"{CopyUrl}";
            JObject jo = new JObject();
            jo.Add("id", id);
            jo.Add("name", name);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// Posts one work id and hands back a successful reply whole; a failed reply becomes Failed
        /// with the server message.
        /// </summary>
        public async Task<WebResult> CopyCount(int id)
        {
            string url = $"{CopyCountUrl}";
            JObject jo = new JObject();
            jo.Add("id", id);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }

        /// <summary>
        /// Each nullable flag is added only when it has a value, so null leaves its key out of the
        /// body. For example, ids [5] with (true, null, false) sends id "5", publishofficial true
        /// and displayphone false, with no publishprivate key.
        /// </summary>
        public async Task<WebResult> DisplaySetting(List<int> ids, bool? publishofficial, bool? publishprivate, bool? displayphone)
        {
            string url = $"{DisplaySettingUrl}";
            JObject jo = new JObject();
            jo.Add("id", string.Join(",", ids.ToArray()));
            if (publishofficial != null)
                jo.Add("publishofficial", publishofficial);
            if (publishprivate != null)
                jo.Add("publishprivate", publishprivate);
            if (displayphone != null)
                jo.Add("displayphone", displayphone);
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url, jo.ToString()));
            if (result.code > 0)
            {
                return result;
            }
            else
            {
                return WebResult.Failed(result.msg);
            }
        }
        /// <summary>
        /// 设置语言
        /// </summary>
        public async Task<WebResult> SetLanguage()
        {
            string url = $"{SetLanguageUrl}";
            // This call posts no body, so no language value is sent with it.
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url));
            return result;
        }

        /// <summary>
        /// 设置水印
        /// </summary>
        public async Task<WebResult> SetWatermark()
        {
            string url = $"{SetWatermarkUrl}";
            // This call posts no body and returns the parsed reply without a code check.
            var result = JsonToWebResult.Do(await HttpTool.PostAsync(url));
            return result;
        }

        /// <summary>
        /// The personal backstage serves one advertisement, the text ad.
        /// </summary>
        public Task<WebResult<Advertising>> GetAdvertising()
        {
            // This reuses TextAd, so the same signed-in user requirement applies.
            return TextAd();
        }

        /// <summary>
        /// Sends a local file's bytes as a form part typed application/json, with an explicit
        /// Content-Length, instead of as a named file part.
        /// </summary>
        private class ReferenceContent : System.Net.Http.StreamContent
        {
            /// <summary>
            /// Opens the file for reading and passes the stream to the private constructor, so the
            /// same stream can serve both as the base content and as the source of its length.
            /// </summary>
            public ReferenceContent(string file) : this(System.IO.File.OpenRead(file))
            {
            }

            private ReferenceContent(System.IO.Stream stream) : base(stream)
            {
                Headers.ContentType = new MediaTypeHeaderValue("application/json");
                // Reading Length needs a seekable stream, which a FileStream from File.OpenRead
                // provides.
                Headers.ContentLength = stream.Length;
            }
        }
        #endregion
    }
}
