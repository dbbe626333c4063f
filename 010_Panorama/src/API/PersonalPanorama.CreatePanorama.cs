/*
 * Sends panorama requests to a web service. Four methods get a client from CreateMgWeb and post an
 * anonymous object to a URL from a helper method, joining ID lists with commas and sending
 * booleans as the strings "true" or "false". CreatePanoInfo instead builds an AddPingRequest
 * inside Task.Run, wrapping its text fields in double quotes and attaching two images. It then
 * hands the request to HttpHelper.UploadDataAsync.
 */
using PelneZa;
using Panorama.Controls;
using Panorama.Models;
using Panorama.ViewModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Panorama.API
{
    public partial class PersonalPanorama : IPanorama
    {
        /// <summary>
        /// 创建全景
        /// </summary>
        /// <param name="ids">场景ID数组</param>
        /// <param name="release">是否发布</param>
        public async Task<WebResult> CreatePanorama(List<int> ids, bool release)
        {
            var m = CreateMgWeb();
            // The ID list [1, 3, 5] is sent as "1,3,5" and an empty list as "". A null list makes
            // string.Join throw ArgumentNullException before any request is made.
            return await m.PostAsync<WebResult>(PublishToOfficialUrl(), new { Ids = string.Join(",", ids), release = release ? "true" : "false" }, true);
        }
        /// <summary>
        /// 保存全景
        /// </summary>
        /// <param name="ids">场景ID数组</param>
        /// <param name="language"></param>
        /// <param name="autorotate"></param>
        /// <param name="speed"></param>
        /// <param name="openshow"></param>
        /// <param name="preview"></param>
        public async Task<WebResult> SaveCreatePanorama(List<int> ids, int language, bool autorotate, int speed, bool openshow, bool preview)
        {
            var m = CreateMgWeb();
            // language包括：['中文','英文','日本','泰文','韩文', '印尼']
            return await m.PostAsync<WebResult>(GetSettingUrl(), new { Ids = string.Join(",", ids), language, autorotate = autorotate ? "true" : "false", speed, openshow = openshow ? "true" : "false", preview = preview ? "true" : "false" }, true);
        }

        /// <summary>
        /// 收藏或者取消收藏全景
        /// </summary>
        /// <param name="id">场景ID</param>
        /// <param name="time"时间1、19分钟；2、3年；3、终身></param>
        public async Task<WebResult> CollectPanorama(int id, int time)
        {
            var m = CreateMgWeb();
            // Here id and time are posted unchanged as numbers, with no string conversion.
            return await m.PostAsync<WebResult>(SetLanguageUrl(), new { id, time }, true);
        }
        /// <summary>
        /// 上传全景缩略图或者logo或者二维码图片等
        /// </summary>
        /// <param name="bytes">截图图片</param>
        /// <param name="password">是否加密，0是不加密，1是加密</param>
        /// <param name="ids">场景ID数组，'1,3,5'</param>
        /// <param name="encrypt">Pass为空串或者null则加密成功，Pass有值代表加密失败</param>
        public async Task<WebResult> UploadPanorama(byte[] bytes, string password, List<int> ids, bool encrypt)
        {
            var m = CreateMgWeb();
            // This call uses ApiVersionAndFunction() for the URL, puts the function name in the
            // body under Function, and passes false as the last argument where the other three
            // methods pass true.
            return await m.PostAsync<WebResult>(ApiVersionAndFunction(), new { Function = Function_UploadPanorama, bytes, password, Ids = string.Join(",", ids), encrypt = encrypt ? "true" : "false" }, false);
        }

        /// <summary>
        /// 创建归属信息
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="id">ID等于0</param>
        /// <param name="name">'个人版全景'</param>
        /// <param name="type">0为虚拟货币购物全景_独立,1为开发案例全景_独立,2为教學培训全景_独立,3为体验查看全景_独立,4为样本空间全景_独立 ,5为主理图片全景_独立,6为客户加盟全景_独立,7为分佣记录全景_独立,8为购物车全景_独立,9为实景全景_独立</param>
        /// <param name="description">描述</param>
        /// <param name="authorname">用户名</param>
        /// <param name="phone">手机号</param>
        /// <param name="wechat">'微信号'</param>
        /// <param name="qrcode">密钥</param>
        /// <param name="logo">二维码图片</param>
        public async Task<WebResult> CreatePanoInfo(int userid, int id, string name, int type, string description, string authorname, string phone, string wechat, HistoryImg qrcode, HistoryImg logo)
        {
            // The request is built on a thread-pool thread, and whatever UploadDataAsync returns
            // becomes this method's awaited result.
            return await Task.Run(() =>
            {
                // ncolsort is type + 9001, so type 0 gives 9001 and type 9 gives 9010. A null
                // description, wechat, authorname or phone becomes an unquoted empty string. name
                // has no null check, so a null name yields a title of just two quote characters.
                AddPingRequest req = new AddPingRequest()
                {
                    @class = type,
                    ControllerName = "v1.1",
                    Function = Function_AddPingExCutView,
                    id = id,
                    userid = userid,

                    ncolsort = (type + 1) + 9000,
                    Content = (description == null) ? "" : ("\"" + description + "\""),
                    htmlName = "Panolens",
                    isshow = 1,
                    isshowtop = 2,
                    layui = 25,
                    orderindex = 99,
                    pingtype = type,
                    templet = "htmlsinglecontainer3.cshtml",
                    title = "\"" + name + "\"",
                    wechatid = (wechat == null) ? "" : ("\"" + wechat + "\""),
                    wechatname = (authorname == null) ? "" : ("\"" + authorname  + "\""),
                    tel = (phone == null)?"": ("\"" + phone + "\""),
                    SEODescription = (description == null)?"": ("\"" + description + "\""),
                    SEOKeyWords = (description == null)?"": ("\"" + description + "\""),
                    SUIUI = (description == null)?"": ("\"" + description + "\"")
                };
                // The images are added in a fixed order, qrcode first and then logo. Null images
                // are added as they are.
                req.img.Add(qrcode);
                req.img.Add(logo);
                // Function_AddPingExCutView is sent twice: inside req.Function and as a separate
                // argument.
                return HttpHelper.UploadDataAsync(WhtmlStudio.Service_GetUrl, req, Function_AddPingExCutView);
            });
        }

    }
}
