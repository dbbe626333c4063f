using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Panorama.Models;
using PelneZa;

namespace Panorama.API
{
    /// <summary>
    /// 全景相关接口
    /// </summary>
    public partial interface IPanorama
    {
        /// <summary>
        /// 获取全景推流类型列表
        /// </summary>
        /// <returns></returns>
        Task<WebResult<List<PanoramaType>>> PanoramaClass();

        /// <summary>
        /// 获取全景作品
        /// </summary>
        /// <returns></returns>
        Task<WebPageResult<PanoramaData>> PanoramaList(int typeid, int memberid, long starttime, long endtime, int pageindex, int pagecount, string keyword = "");

        /// <summary>
        /// 获取全景详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<PanoramaData> PanoramaDetail(int id);

        /// <summary>
        /// 全景上传
        /// </summary>
        /// <param name="name"></param>
        /// <param name="typeid"></param>
        /// <param name="imgs"></param>
        /// <param name="publishofficial"></param>
        /// <param name="publishprivate"></param>
        /// <param name="uploadsource"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        Task<WebResult> PanoramaUpload(string name, int typeid, List<PanoramaDataImage> imgs, bool publishofficial, bool publishprivate, int uploadsource, Action<double, int, int> progress);

        /// <summary>
        /// 查看合成状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<int> PanoramaCheckCompositing(int id);

        /// <summary>
        /// 获取全景库素材
        /// </summary>
        /// <returns></returns>
        Task<WebResult<List<Footage>>> PanoramaLibrary(int pageindex, int pagecount);

        /// <summary>
        /// 获取底部文字广告
        /// </summary>
        /// <returns></returns>
        Task<WebResult<Advertising>> TextAd();

        /// <summary>
        /// 获取全景设置
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<WebResult> GetSettings(int id);

        /// <summary>
        /// 保存全景设置
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="language"></param>
        /// <param name="autorotate"></param>
        /// <param name="speed"></param>
        /// <param name="openshow"></param>
        /// <param name="preview"></param>
        /// <returns></returns>
        Task<WebResult> SaveSettings(List<int> ids, int language, bool autorotate, int speed, bool openshow, bool preview);

        /// <summary>
        /// 获取全景编辑
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<WebResult> GetPanoramaInfomation(int id);

        /// <summary>
        /// 保存全景编辑
        /// </summary>
        /// <param name="userid"></param>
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
        Task<WebResult> SavePanoramaInfomation(int userid, int id, string name, int type, string description, string authorname, string phone, string wechat, HistoryImg qrcode, HistoryImg logo);

        /// <summary>
        /// 获取logo与二维码历史
        /// </summary>
        /// <returns></returns>
        Task<WebResult> GetLogoAndQrcodeHistory();

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <returns></returns>
        Task<WebResult> SetLanguage();

        /// <summary>
        /// 设置阅后即焚
        /// </summary>
        /// <param name="id"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        Task<WebResult> SetBurnTime(int id, int time);

        /// <summary>
        /// 设置水印
        /// </summary>
        /// <returns></returns>
        Task<WebResult> SetWatermark();

        /// <summary>
        /// 设置联系方式是否展示
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="display"></param>
        /// <returns></returns>
        Task<WebResult> SetPhoneDisplay(List<int> ids, bool display);

        /// <summary>
        /// 设置密码
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="encrypt"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        Task<WebResult> SetPassword(List<int> ids, bool encrypt, string password);

        /// <summary>
        /// 发布到官方库
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="release"></param>
        /// <returns></returns>
        Task<WebResult> PublishToOfficial(List<int> ids, bool release);

        /// <summary>
        /// 发布到私有库
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="release"></param>
        /// <returns></returns>
        Task<WebResult> PublishToPrivate(List<int> ids, bool release);

        /// <summary>
        /// 删除全景图片
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<WebResult> DeletePanoramaLibrary(int id);

        /// <summary>
        /// 复制全景作品
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task<WebResult> Copy(int id, string name, int copytype = default, int? companyid = 0);

        /// <summary>
        /// 复制次数加一
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<WebResult> CopyCount(int id);

        /// <summary>
        /// 删除全景作品
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        Task<WebResult> Delete(List<int> ids);

        /// <summary>
        /// 标记为已忽略
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<WebResult> Ignore(int id);

        /// <summary>
        /// 批量设置存储空间的属性
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="publishofficial"></param>
        /// <param name="publishprivate"></param>
        /// <param name="displayphone"></param>
        /// <returns></returns>
        Task<WebResult> DisplaySetting(List<int> ids, bool? publishofficial, bool? publishprivate, bool? displayphone);
    }
}
