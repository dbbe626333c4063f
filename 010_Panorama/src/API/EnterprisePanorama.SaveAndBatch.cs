/*
 * Wraps the enterprise panorama server calls for saving edited panoramas, batch moving or
 * recycling, batch deleting, creating or editing categories and setting wander playback options.
 * Save, CreateCategory and SetWanderPlayParameters run synchronous calls inside Task.Run so
 * callers can await them, while BatchMove and BatchDelete await PostAsync on the default MgWeb
 * directly. Id lists go out as one comma-joined string, and most flags are sent as "是" or "否" text
 * rather than booleans.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using System.Threading.Tasks;
using PelneZa;
using Panorama.Models;
using static Panorama.API.API;

namespace Panorama.API
{
    public partial class EnterprisePanorama : IPanorama
    {
        /// <summary>保存编辑的全景图</summary>
        /// <param name="name">名称</param>
        /// <param name="typeid">分类</param>
        /// <param name="publishofficial">是否官方发布</param>
        /// <param name="publishprivate">是否私密发布</param>
        /// <param name="uploadsource">上传来源全景漫游网、专业版、krpano</param>
        /// <param name="imgs">图片数据集合</param>
        /// <param name="progress">进度回调(进度,当前个数,总个数)</param>
        /// <returns></returns>
        public async Task<WebResult> Save(string name, int typeid, bool publishofficial, bool publishprivate, int uploadsource, List<PanoramaDataImage> imgs, Action<double, int, int> progress)
        {
            // The synchronous MgWebEnterprise.Save runs on a thread-pool thread, so any progress
            // callback it invokes synchronously also runs there, not on the caller's thread.
            var data = await Task.Run(() =>
             {
                 // A new MgWebEnterprise is created for each save, unlike the other methods, which
                 // use the default MgWeb instance.
                 var m = new MgWebEnterprise();
                 return m.Save(name, typeid, publishofficial, publishprivate, uploadsource, imgs, progress);
             });
            return data;
        }
        /// <summary>批量移动/回收全景图到分类[分类ID为0表示回收]</summary>
        /// <param name="ids">全景图id集合</param>
        /// <param name="release">是否发布</param>
        /// <returns></returns>
        public async Task<WebResult> BatchMove(List<int> ids, bool release)
        {
            // The ids are joined into one string, so [3, 7, 9] is sent as "3,7,9" and an empty
            // list sends an empty string, while a null list makes string.Join throw before any
            // request.
            var data = await MgWeb.GetDefaultMgWeb().PostAsync<WebResult>(URL_BatchMove(), new { imgids = string.Join(",", ids), release = release ? "是" : "否" }, true);
            return data;
        }
        /// <summary>批量删除/彻底删除全景图</summary>
        /// <param name="ids">全景图id集合</param>
        /// <param name="release">true:回收站中的删除、false:正常里的删除</param>
        /// <returns></returns>
        public async Task<WebResult> BatchDelete(List<int> ids, bool release)
        {
            // The release flag goes out under the field name del, with true ("是") meaning deletion
            // from the recycle bin according to the parameter doc.
            var data = await MgWeb.GetDefaultMgWeb().PostAsync<WebResult>(URL_IMGBATCHDELETE(), new { ids = string.Join(",", ids), del = release ? "是" : "否" }, true);
            return data;
        }
        /// <summary>编辑全景图分类</summary>
        /// <param name="userid">用户ID</param>
        /// <param name="id">分类ID</param>
        /// <param name="name">分类名称</param>
        /// <param name="type">1:编辑全景图分类/2:创建全景图分类(id-0)</param>
        /// <param name="description">分类简述</param>
        /// <param name="authorname">姓名</param>
        /// <param name="phone">手机</param>
        /// <param name="wechat">微信号</param>
        /// <param name="qrcode">二维码</param>
        /// <param name="logo">logo</param>
        /// <returns></returns>
        public async Task<WebResult> CreateCategory(int userid, int id, string name, int type, string description, string authorname, string phone, string wechat, HistoryImg qrcode, HistoryImg logo)
        {
            var data = await Task.Run(() =>
            {
                // A null qrcode or logo still produces a nested object with id, width, height,
                // quality and order all 0, null name and img, and raw "0". raw is encoded as "1"
                // or "0", unlike the "是"/"否" flags used elsewhere.
                return PelneZa.MgWeb.GetDefaultMgWeb().Post2(URL_ENTERPRISE_CREATECATEGORY(), new
                {
                    userid,
                    id,
                    name,
                    type,
                    description,
                    authorname,
                    phone,
                    wechat,
                    qrcode = new
                    {
                        id = qrcode?.id ?? 0,
                        name = qrcode?.name,
                        img = qrcode?.img,
                        raw = (qrcode?.raw ?? false) ? "1" : "0",
                        width = qrcode?.width ?? 0,
                        height = qrcode?.height ?? 0,
                        quality = qrcode?.quality ?? 0,
                        order = qrcode?.order ?? 0,
                    },
                    logo = new
                    {
                        id = logo?.id ?? 0,
                        name = logo?.name,
                        img = logo?.img,
                        raw = (logo?.raw ?? false) ? "1" : "0",
                        width = logo?.width ?? 0,
                        height = logo?.height ?? 0,
                        quality = logo?.quality ?? 0,
                        order = logo?.order ?? 0,
                    }
                });
            });
            // The Post2 result is passed back unchanged, so any server failure appears only inside
            // the WebResult.
            return data;
        }
        /// <summary>设置漫游播放参数</summary>
        /// <param name="ids">全景图ID</param>
        /// <param name="language">语言 0:简体中文/1:繁体/2:英语/3:日语/4:原语</param>
        /// <param name="autorotate">自动旋转</param>
        /// <param name="speed">自动旋转速度[1-10]</param>
        /// <param name="openshow">自动环游</param>
        /// <param name="preview">缩略图预览</param>
        /// <returns></returns>
        public async Task<WebResult> SetWanderPlayParameters(List<int> ids, int language, bool autorotate, int speed, bool openshow, bool preview)
        {
            var data = await Task.Run(() =>
            {
                // language and speed are sent as given without range checks, so a speed outside
                // 1–10 reaches the server as is. Only the three flags become "是" or "否".
                return PelneZa.MgWeb.GetDefaultMgWeb().Post2(URL_ENTERPRISE_SETWANDERPLAYPARAMETERS(), new
                {
                    ids = string.Join(",", ids),
                    language,
                    autorotate = autorotate ? "是" : "否",
                    speed,
                    openshow = openshow ? "是" : "否",
                    preview = preview ? "是" : "否",
                });
            });
            return data;
        }
    }
}
