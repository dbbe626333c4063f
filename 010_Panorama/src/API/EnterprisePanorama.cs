/*
 * Wraps the enterprise panorama web API for the client. Most methods build a PelneZa.Net.Request
 * against one of the address properties below, attach GlobalInfo.UserToken, add parameters and
 * await SendAsync. They then return either the raw WebResult or one parsed with GetResult or
 * GetPageResult. PanoramaUpload sends no request of its own and hands the work to
 * Publish.GenerateProject. PanoramaDetail is the one call that writes to state outside its own
 * request: it fills the shared ImageCacheMap with the panorama's original images.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Panorama.Models;
using PelneZa;
using PelneZa.Net;

namespace Panorama.API
{
    /// <summary>
    /// 企业版全景接口
    /// </summary>
    public partial class EnterprisePanorama : IPanorama
    {
        #region 地址接口

        /// <summary>
        /// Every address is an expression-bodied property, so it is rebuilt from ApiAddress.Main on
        /// each access and a change to Main takes effect on the next call. For example, if Main is
        /// X, TypeListUrl yields X/v3/panorama/gettypelist. The path literals must match the server
        /// routes character for character.
        /// </summary>
        static string TypeListUrl => $"{ApiAddress.Main}{"/v3/panorama/gettypelist"}";
        static string EnterpriseMembersUrl => $"{ApiAddress.Main}{"/v3/panorama/enterprisemembers"}";
        static string PanoramaListUrl => $"{ApiAddress.Main}{"/v3/panorama/panoramalist"}";
        static string PanoramaDetailUrl => $"{ApiAddress.Main}{"/v3/panorama/panoramadetail"}";
        /// <summary>
        /// Unlike the other addresses, this one is internal rather than private, so it can be read
        /// from other types in the same assembly.
        /// </summary>
        internal static string PanoramaUploadUrl => $"{ApiAddress.Main}{"/v3/panorama/panoramaupload"}";
        static string PanoramaCheckCompositingUrl => $"{ApiAddress.Main}{"/v3/panorama/panoramacheckcompositing"}";
        static string PanoramaLibraryUrl => $"{ApiAddress.Main}{"/v3/panorama/panoramalibrary"}";
        static string TextAdUrl => $"{ApiAddress.Main}{"/v3/panorama/textad"}";
        static string GetSettingsUrl => $"{ApiAddress.Main}{"/v3/panorama/getsettings"}";
        static string SaveSettingUrl => $"{ApiAddress.Main}{"/v3/panorama/savesetting"}";
        static string GetPanoramaInformationUrl => $"{ApiAddress.Main}{"/v3/panorama/getpanoramainfomation"}";
        static string SavePanoramaInformationUrl => $"{ApiAddress.Main}{"/v3/panorama/savepanoramainfomation"}";
        static string LogoAndQrcodeHistoryUrl => $"{ApiAddress.Main}{"/v3/panorama/getlogoandqrcodehistory"}";
        static string SetLanguageUrl => $"{ApiAddress.Main}{"/v3/panorama/setlanguage"}";
        static string SetBurnTimeUrl => $"{ApiAddress.Main}{"/v3/panorama/setburntime"}";
        static string SetWatermarkUrl => $"{ApiAddress.Main}{"/v3/panorama/setwatermark"}";
        /// <summary>
        /// This is the address SetPhoneDisplay posts to.
        /// </summary>
        static string SetPhoneTimeUrl => $"{ApiAddress.Main}{"/v3/panorama/setphonetime"}";
        static string SetPasswordUrl => $"{ApiAddress.Main}{"/v3/panorama/setpassword"}";
        static string PublishToOfficialUrl => $"{ApiAddress.Main}{"/v3/panorama/publishtoofficial"}";
        static string PublishToPrivateUrl => $"{ApiAddress.Main}{"/v3/panorama/publishtoprivate"}";
        static string DeletePanoramaLibraryUrl => $"{ApiAddress.Main}{"/v3/panorama/deletepanoramalibrary"}";
        static string CopyUrl => $"{ApiAddress.Main}{"/v3/panorama/copy"}";
        static string CopyCountUrl => $"{ApiAddress.Main}{"/v3/panorama/copycount"}";
        static string DeleteUrl => $"{ApiAddress.Main}{"/v3/panorama/delete"}";
        static string IgnoreUrl => $"{ApiAddress.Main}{"/v3/panorama/ignore"}";
        static string DisplaySettingUrl => $"{ApiAddress.Main}{"/v3/panorama/displaysetting"}";
        static string EnterpriseNameUrl => $"{ApiAddress.Main}{"/v3/panorama/getenterprisename"}";

        #endregion


        #region 数据接口

        /// <summary>
        /// 全景分类列表
        /// </summary>
        public async Task<WebResult<List<PanoramaType>>> PanoramaClass()
        {
            // Sends the token with no further parameters, and GetResult<T> turns the response into
            // a typed list of categories.
            var req = new PelneZa.Net.Request(TypeListUrl, GlobalInfo.UserToken);
            var res = await req.SendAsync();
            return res.GetResult<List<PanoramaType>>();
        }

        /// <summary>
        /// 同公司成员列表
        /// </summary>
        public async Task<WebResult<List<MemberData>>> EnterpriseMembers()
        {
            // Same pattern as PanoramaClass, returning the member list parsed as MemberData items.
            var req = new PelneZa.Net.Request(EnterpriseMembersUrl, GlobalInfo.UserToken);
            var res = await req.SendAsync();
            return res.GetResult<List<MemberData>>();
        }


        /// <summary>
        /// 全景列表
        /// </summary>
        /// <param name="typeid">分类类型[0:不限,1:静态全景,2:导览全景]</param>
        /// <param name="memberid">业务员[0:不限]</param>
        /// <param name="starttime">开始时间时间戳秒</param>
        /// <param name="endtime">结束时间时间戳秒</param>
        /// <param name="pageindex">页码</param>
        /// <param name="pagecount">数量</param>
        /// <param name="keyword">全景名称[可选]</param>
        public async Task<WebPageResult<PanoramaData>> PanoramaList(int typeid, int memberid, long starttime, long endtime, int pageindex, int pagecount, string keyword = "")
        {
            // AddPara returns the request, so parameters chain. All seven are always sent,
            // including keyword when it is left at its empty-string default. The typeid and
            // memberid value 0 means no filter, and the two times are Unix timestamps in seconds.
            var req = new PelneZa.Net.Request(PanoramaListUrl, GlobalInfo.UserToken)
                .AddPara("typeid", typeid)
                .AddPara("memberid", memberid)
                .AddPara("starttime", starttime)
                .AddPara("endtime", endtime)
                .AddPara("pageindex", pageindex)
                .AddPara("pagecount", pagecount)
                .AddPara("keyword", keyword)
            ;

            var res = await req.SendAsync();
            // GetPageResult rather than GetResult is used because this endpoint returns one page
            // of panoramas selected by pageindex and pagecount.
            return res.GetPageResult<PanoramaData>();
        }

        /// <summary>
        /// 全景详情
        /// </summary>
        /// <param name="id">全景ID</param>
        public async Task<PanoramaData> PanoramaDetail(int id)
        {
            var req = new PelneZa.Net.Request(PanoramaDetailUrl, GlobalInfo.UserToken);
            // AddPara is called here as its own statement on req rather than chained onto the
            // constructor, and the same req object is the one sent below.
            req
                .AddPara("id", id);

            var res = await req.SendAsync();
            var data = res.GetResult<PanoramaData>();
            // When the response carries no data, a new empty PanoramaData is returned instead of
            // null. Callers never get null, but they cannot tell this case from a real result. In
            // this case PlayerType is not set and the image cache is not touched.
            if (data.Data == null)
                return new PanoramaData();
            // Every panorama loaded through this method has PlayerType forced to 2, whatever the
            // server sent.
            data.Data.PlayerType = 2;
            // Whenever Data is present, PanoramaOrgImages must also be non-null, because foreach
            // would otherwise throw here.
            foreach (var item in data.Data.PanoramaOrgImages)
            {
                // Each original image is stored in the shared ImageCacheMap under its id, so every
                // detail load refreshes the cache entries for that panorama's images.
                ImageCacheMap.AddOrUpdate(item.id, item.img);
            }
            return data.Data;
        }

        /// <summary>
        /// 全景批量上传
        /// </summary>
        public async Task<WebResult> PanoramaUpload(string name, int typeid,
            List<PanoramaDataImage> imgs,
               bool publishofficial,
               bool publishprivate, int uploadsource, Action<double, int, int> progress)
        {
            // Leading and trailing spaces are removed before upload. A null name throws here,
            // before GenerateProject is reached.
            name = name.Trim();
            // GenerateProject receives all arguments unchanged, including the progress callback
            // with its (double, int, int) signature, and its WebResult is returned as is.
            return await Publish.GenerateProject(name, typeid, imgs, publishofficial, publishprivate, uploadsource, progress);
        }

        /// <summary>
        /// 查询全景导览合成进度
        /// </summary>
        /// <param name="id">全景任务ID</param>
        public async Task<int> PanoramaCheckCompositing(int id)
        {
            var req = new PelneZa.Net.Request(PanoramaCheckCompositingUrl, GlobalInfo.UserToken);
            req
                .AddPara("id", id);

            var res = await req.SendAsync();
            var data = res.GetResult<PanoramaData>();
            // The compositing state is returned as a plain int. Unlike PanoramaDetail, there is no
            // check for missing Data, so the response must contain one.
            return (int)data.Data.CompositionState;
        }

        /// <summary>
        /// 素材库
        /// </summary>
        public async Task<WebResult<List<Footage>>> PanoramaLibrary(int pageindex, int pagecount)
        {
            // Pages through the footage library using pageindex and pagecount, with the items
            // parsed as a list of Footage.
            var req = new PelneZa.Net.Request(PanoramaLibraryUrl, GlobalInfo.UserToken);
            req
                .AddPara("pageindex", pageindex)
                .AddPara("pagecount", pagecount)
                ;

            var res = await req.SendAsync();
            return res.GetResult<List<Footage>>();
        }

        public async Task<WebResult<Advertising>> TextAd()
        {
            // This is the only request in the class built without GlobalInfo.UserToken, so the ad
            // text is fetched without the user's token.
            var req = new PelneZa.Net.Request(TextAdUrl);

            var res = await req.SendAsync();
            return res.GetResult<Advertising>();
        }

        /// <summary>
        /// 获取全景属性
        /// </summary>
        public async Task<WebResult> GetSettings(int id)
        {
            var req = new PelneZa.Net.Request(GetSettingsUrl,GlobalInfo.UserToken);
            req
                .AddPara("id", id);

            var res = await req.SendAsync();
            // The raw SendAsync result is returned without GetResult, so callers must read the
            // settings out of the WebResult themselves.
            return res;
        }

        /// <summary>
        /// 保存全景属性
        /// </summary>
        /// <param name="language">语言[1:中文,2:繁体,3:英语,4:日语]</param>
        /// <param name="autorotate">自动旋转开关[true|false]</param>
        /// <param name="speed">自动旋转速度[0,1,2,3]</param>
        /// <param name="openshow">全景自动播放[true|false]</param>
        /// <param name="preview">预览方式[true|false]</param>
        public async Task<WebResult> SaveSettings(List<int> ids, int language, bool autorotate, int speed, bool openshow, bool preview)
        {
            // The whole ids list goes out as one parameter, so the same settings are applied to
            // every listed panorama in a single call. Per the parameter docs, speed ranges from 0
            // to 3 and language from 1 to 4.
            var req = new PelneZa.Net.Request(SaveSettingUrl, GlobalInfo.UserToken)
                .AddPara("ids", ids)
                .AddPara("language", language)
                .AddPara("autorotate", autorotate)
                .AddPara("speed", speed)
                .AddPara("openshow", openshow)
                .AddPara("preview", preview);

            // As with GetSettings, the unparsed response is passed back.
            var res = await req.SendAsync();
            return res;
        }

        /// <summary>
        /// 获取全景信息设置
        /// </summary>
        public async Task<WebResult> GetPanoramaInfomation(int id)
        {
            // Reads the information record for a single panorama and returns the unparsed
            // response.
            var req = new PelneZa.Net.Request(GetPanoramaInformationUrl, GlobalInfo.UserToken)
                .AddPara("id", id);

            var res = await req.SendAsync();
            return res;
        }

        /// <summary>
        /// 保存全景信息设置
        /// </summary>
        /// <param name="userid">用户ID</param>
        /// <param name="name">全景名称[限创建全景名称相同时传入]</param>
        /// <param name="type">全景分类[限创建全景类型相同时传入]</param>
        /// <param name="description">全景简介</param>
        /// <param name="authorname">作者署名</param>
        /// <param name="phone">复制全景手机号[有默认手机号时](不传手机号就是复制全景有手机号则带手机号否则不带)</param>
        /// <param name="wechat">复制全景微信号[有默认微信号时](不传微信号就是复制全景有微信号则带微信号否则不带)</param>
        /// <param name="qrcode">只能是全景ID、默认ID，其他任意一个</param>
        /// <param name="logo">只能是全景ID、默认ID，其他任意一个</param>
        public async Task<WebResult> SavePanoramaInfomation(int userid, int id, string name,
            int type, string description, string authorname, string phone, string wechat, HistoryImg qrcode, HistoryImg logo)
        {
            // Only the id of each HistoryImg is sent, so qrcode and logo must both be non-null
            // objects. Phone and wechat are always added, even when they are null or empty.
            var req = new PelneZa.Net.Request(SavePanoramaInformationUrl, GlobalInfo.UserToken)
                .AddPara("userid", userid)
                .AddPara("id", id)
                .AddPara("name", name)
                .AddPara("type", type)
                .AddPara("description", description)
                .AddPara("authorname", authorname)
                .AddPara("phone", phone)
                .AddPara("wechat", wechat)
                .AddPara("qrcode", qrcode.id)
                .AddPara("logo", logo.id);

            // The unparsed response is returned, like the other save call.
            var res = await req.SendAsync();
            return res;
        }

        /// <summary>
        /// 获取历史LOGO组和历史LOGO历史二位数对应图案
        /// </summary>
        public async Task<WebResult> GetLogoAndQrcodeHistory()
        {
            // Carries only the token, with no parameters.
            var req = new PelneZa.Net.Request(LogoAndQrcodeHistoryUrl, GlobalInfo.UserToken);

            var res = await req.SendAsync();
            // The non-generic GetResult yields a WebResult with no typed payload, so the history
            // groups are left for the caller to read.
            return res.GetResult();
        }

        /// <summary>
        /// 设置全景烧录合成时间
        /// </summary>
        /// <param name="id">全景ID</param>
        /// <param name="time">定时时间[0,立即合成; 1,每一小时; 2,每两小时; 3,每三小时; 4,每四小时; 5,每五小时; 6,每六小时; 7,每七小时; 8,每八小时; 9,每九小时]</param>
        public async Task<WebResult> SetBurnTime(int id,int time)
        {
            // The time value 0 means composite immediately, and 1 to 9 mean repeat every that many
            // hours. For example, time 3 requests compositing every three hours.
            var req = new PelneZa.Net.Request(SetBurnTimeUrl, GlobalInfo.UserToken)
                .AddPara("id", id)
                .AddPara("time", time);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 设置手机号显示
        /// </summary>
        /// <param name="ids">全景ID</param>
        /// <param name="display">是否显示[true|false]</param>
        public async Task<WebResult> SetPhoneDisplay(List<int> ids, bool display)
        {
            // The display flag is sent to the setphonetime endpoint for every id in the list.
            var req = new PelneZa.Net.Request(SetPhoneTimeUrl, GlobalInfo.UserToken)
                .AddPara("ids", ids)
                .AddPara("display", display);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// Password defaults to an empty string and is sent even when encrypt is false, so the
        /// request always carries all three parameters.
        /// </summary>
        public async Task<WebResult> SetPassword(List<int> ids, bool encrypt, string password = "")
        {
            var req = new PelneZa.Net.Request(SetPasswordUrl, GlobalInfo.UserToken)
                .AddPara("ids", ids)
                .AddPara("encrypt", encrypt)
                .AddPara("password", password);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 发布到官网
        /// </summary>
        /// <param name="release">是否发布[true|false]</param>
        public async Task<WebResult> PublishToOfficial(List<int> ids, bool release)
        {
            // Release true publishes and false withdraws, for all listed ids at once.
            var req = new PelneZa.Net.Request(PublishToOfficialUrl, GlobalInfo.UserToken)
                .AddPara("ids", ids)
                .AddPara("release", release);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 发布到手机app
        /// </summary>
        /// <param name="ids">全景ID</param>
        /// <param name="release">是否发布[true|false]</param>
        public async Task<WebResult> PublishToPrivate(List<int> ids, bool release)
        {
            // This mirrors PublishToOfficial but targets the private app channel.
            var req = new PelneZa.Net.Request(PublishToPrivateUrl, GlobalInfo.UserToken)
                .AddPara("ids", ids)
                .AddPara("release", release);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 删除素材库
        /// </summary>
        public async Task<WebResult> DeletePanoramaLibrary(int id)
        {
            // The unparsed response is returned, unlike the list-based Delete, which runs its
            // response through GetResult.
            var req = new PelneZa.Net.Request(DeletePanoramaLibraryUrl, GlobalInfo.UserToken)
                .AddPara("id", id);

            var res = await req.SendAsync();
            return res;
        }

        /// <summary>
        /// 复制ids
        /// </summary>
        /// <param name="id">全景ID</param>
        /// <param name="name">新名称</param>
        /// <param name="copytype">复制方式[0，默认; 1,手机号; 2,微信]</param>
        /// <param name="companyid">公司ID</param>
        public async Task<WebResult> Copy(int id, string name, int copytype = 0, int? companyid = 0)
        {
            // Id, name and copytype are always sent. Per the docs, copytype 0 is the default, 1 is
            // by phone and 2 is by WeChat.
            var req = new PelneZa.Net.Request(CopyUrl, GlobalInfo.UserToken)
                .AddPara("id", id)
                .AddPara("name", name)
                .AddPara("copytype", copytype);

            // Companyid is a nullable int that defaults to 0, and only the value 0 is left out.
            // For example, Copy(5, "a") omits it, Copy(5, "a", 0, 12) sends companyid 12, and
            // Copy(5, "a", 0, null) passes the check and adds the parameter with a null value.
            if (companyid != 0)
            {
                req
                    .AddPara("companyid", companyid);
            }

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 全景浏览次数重置
        /// </summary>
        public async Task<WebResult> CopyCount(int id)
        {
            // Posts the single panorama id to the copycount endpoint and parses the reply with the
            // non-generic GetResult.
            var req = new PelneZa.Net.Request(CopyCountUrl, GlobalInfo.UserToken)
                .AddPara("id", id);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public async Task<WebResult> Delete(List<int> ids)
        {
            // Deletes every panorama in the ids list with one request.
            var req = new PelneZa.Net.Request(DeleteUrl, GlobalInfo.UserToken)
                .AddPara("ids", ids);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 忽略
        /// </summary>
        public async Task<WebResult> Ignore(int id)
        {
            // Sends only the id of the item to ignore.
            var req = new PelneZa.Net.Request(IgnoreUrl, GlobalInfo.UserToken)
                .AddPara("id", id);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 设置全景可见性
        /// </summary>
        public async Task<WebResult> DisplaySetting(List<int> ids, bool? publishofficial, bool? publishprivate, bool? displayphone)
        {
            // Ids are always sent. Each of the three nullable flags is added only when it has a
            // value, and both true and false count as values. For example, DisplaySetting(ids,
            // true, null, false) sends ids, publishofficial=true and displayphone=false, and
            // leaves out publishprivate.
            var req = new PelneZa.Net.Request(DisplaySettingUrl, GlobalInfo.UserToken)
                .AddPara("ids", ids);

            if (publishofficial != null)
            {
                req
                    .AddPara("publishofficial", publishofficial);

            }

            if (publishprivate != null)
            {
                req
                    .AddPara("publishprivate", publishprivate);
            }
            if (displayphone != null)
            {
                req
                    .AddPara("displayphone", displayphone);
            }
            // The request goes out with only the flags that were supplied.
            var res = await req.SendAsync();
            return res.GetResult();
        }

        public async Task<WebResult> SetLanguage()
        {
            // SetLanguage and SetWatermark take no arguments and send nothing but the token to
            // their endpoints.
            var req = new PelneZa.Net.Request(SetLanguageUrl, GlobalInfo.UserToken);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        public async Task<WebResult> SetWatermark()
        {
            var req = new PelneZa.Net.Request(SetWatermarkUrl, GlobalInfo.UserToken);

            var res = await req.SendAsync();
            return res.GetResult();
        }

        /// <summary>
        /// 获取企业名称
        /// </summary>
        public async Task<WebResult> GetEnterpriseName(int id)
        {
            // Sends the given id with the token and returns the reply through the non-generic
            // GetResult.
            var req = new PelneZa.Net.Request(EnterpriseNameUrl, GlobalInfo.UserToken)
                .AddPara("id", id);

            var res = await req.SendAsync();
            return res.GetResult();
        }
        #endregion
    }
}
