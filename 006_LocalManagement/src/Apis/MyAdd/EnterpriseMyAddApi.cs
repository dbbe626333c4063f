/*
 * Wraps the enterprise back-end calls for local and online resources, classes, tags, renderers,
 * pinning, remarks, use counts and batch edits. Most methods build an anonymous object whose
 * property names become the JSON keys, and post it through GlobalInfo.Web to a URL constant from
 * UrlMyAddEnterprise. The two OSS lookups instead go through GetOssUrlAsync. Results come back in
 * three shapes: the whole WebResult, only its data, or only IsOk. The class holds no state of its
 * own; every call depends on the shared GlobalInfo.Web client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Interfaces;
using static System.String;
using System.Web;
using static LocalManagement.Apis.MyAdd.UrlMyAddEnterprise;
using System.IO;
using static PelneZa.CoreUtil;
using PelneZa.Models;
using System.Net.Http;

namespace LocalManagement.Apis.MyAdd;

public partial class EnterpriseMyAddApi : IMyAddApi
{
    /// <summary>
    /// The ids string goes out unchanged under the key ids, and the server reply is returned as is,
    /// so callers must check it themselves.
    /// </summary>
    public async Task<WebResult> DeleteLocalResAsync(string ids)
    {
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.DeleteLocalRes, new {ids});
    }

    /// <summary>
    /// The whole SyncParamInfo object is serialized as the request body, so its property names
    /// decide the JSON keys.
    /// </summary>
    public async Task<WebResult> PushLocalResInfoAsync(SyncParamInfo paramInfo)
    {
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.PushRes, paramInfo);
    }

    /// <summary>
    /// 拉取高速访问文件信息
    /// </summary>
    /// <returns></returns>
    public async Task<PullResApiInfo> PullLocalResInfoAsync(int resId)
    {
        // The id goes out under ll_id and only data is returned, so callers cannot see the status.
        // The response must be non-null, because data is read without a null check.
        var webResult =
            await GlobalInfo.Web.PostJsonAsync<WebResult<PullResApiInfo>>(UrlMyAddEnterprise.PullRes, new {ll_id = resId});
        return webResult.data;
    }

    /// <summary>
    /// 从服务器端直接请求OSS上传，获取OSS上传成功后的URL
    /// </summary>
    /// <returns></returns>
    public async Task<GetCoverApiInfo> GetResCoverOssInfoAsync(string fileExt, long fileSize, string fileHash, int width,
        int height)
    {
        // Only the dimensions use snake_case keys; the other keys keep their Pascal-case names.
        // False is passed as the second argument of GetOssUrlAsync, which the file variant leaves
        // at its default.
        var param = new {FileExt = fileExt, FileSize = fileSize, FileHash = fileHash, file_width = width, file_height = height};
        return await GetOssUrlAsync(param, false);
    }

    /// <summary>
    /// 由天光云库服务器端进行OSS上传后，返回OSS保存URL路径
    /// </summary>
    /// <returns></returns>
    public async Task<WebResult> SetResCoverOssInfoAsync(string fileExt, long fileSize, string fileHash, int width,
        int height, string ossUrl)
    {
        // Covers post to SetCoverOss and files to SetResFileOss. A cover request also carries
        // file_width and file_height.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.SetCoverOss,
            new
            {
                FileExt = fileExt, FileSize = fileSize, FileHash = fileHash, file_width = width, file_height = height,
                OssUrl = ossUrl
            });
    }

    /// <summary>
    /// 获取上传信息
    /// </summary>
    /// <returns></returns>
    public async Task<WebResult<CanUploadResApiInfo>> GetResUploadInfoAsync(string ids)
    {
        // The full WebResult is returned so the caller can read both the status and the
        // CanUploadResApiInfo payload.
        return await GlobalInfo.Web.PostJsonAsync<WebResult<CanUploadResApiInfo>>(UrlMyAddEnterprise.GetUploadInfo,
            new {ids});
    }

    /// <summary>
    /// 从服务器端直接请求OSS上传，获取OSS上传成功后的URL
    /// </summary>
    /// <returns></returns>
    public async Task<GetCoverApiInfo> GetResFileOssInfoAsync(string fileExt, long fileSize, string fileHash)
    {
        var param = new {FileExt = fileExt, FileSize = fileSize, FileHash = fileHash};
        // The body is the cover request without file_width and file_height, and the second
        // GetOssUrlAsync argument keeps its default value.
        return await GetOssUrlAsync(param);
    }

    /// <summary>
    /// 由天光云库服务器端进行OSS上传后，返回OSS保存URL路径
    /// </summary>
    /// <returns></returns>
    public async Task<WebResult> SetResFileOssInfoAsync(string fileExt, long fileSize, string fileHash, string ossUrl)
    {
        // The body repeats the descriptors sent to GetResFileOssInfoAsync and adds the OssUrl that
        // was obtained.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.SetResFileOss,
            new {FileExt = fileExt, FileSize = fileSize, FileHash = fileHash, OssUrl = ossUrl});
    }

    /// <summary>
    /// 上传文件后进行同步
    /// </summary>
    /// <param name="llId"></param>
    /// <param name="ossUrl"></param>
    /// <param name="computerName"></param>
    /// <param name="autoClear">是否自动清理垃圾素材</param>
    /// <returns></returns>
    public async Task<WebResult> SyncResFileInfoAsync(int llId, string ossUrl, string computerName, int autoClear)
    {
        // Only the id and autoClear are renamed, to ll_id and auto_clear; ossUrl and computerName
        // keep camelCase keys.
        var param = new {ll_id = llId, ossUrl = ossUrl, computerName = computerName, auto_clear = autoClear};
        // autoClear is passed through as auto_clear.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.SyncFileInfo, param);
    }

    /// <summary>
    /// 获取资源详情
    /// </summary>
    /// <param name="idList"></param>
    /// <returns></returns>
    public async Task<LocalResDownDetailApiInfo> GetLocalResDownInfoAsync(string idList)
    {
        var webResult = await GlobalInfo.Web.PostJsonAsync<WebResult<LocalResDownDetailApiInfo>>(UrlMyAddEnterprise.GetLocalResDownInfo,
            new {idList = idList});
        // Because of the null-conditional, a null response yields null here instead of throwing,
        // unlike PullLocalResInfoAsync.
        return webResult?.data;
    }

    /// <summary>
    /// 获取资源下载链接
    /// </summary>
    /// <param name="idList"></param>
    /// <param name="payType"></param>
    /// <returns></returns>
    public async Task<WebResult<List<LocalResDownUrlApiInfo>>> GetLocalResDownUrlAsync(string idList, int payType)
    {
        // payType is sent under the key isPhoto, while idList keeps its own name.
        return await GlobalInfo.Web.PostJsonAsync<WebResult<List<LocalResDownUrlApiInfo>>>(UrlMyAddEnterprise.GetLocalResDownUrl,
            new {isPhoto = payType, idList});
    }
    /// <summary>
    /// 批量设置文件状态(文件特效473 / 水印474)
    /// </summary>
    /// <param name="downIds"></param>
    /// <param name="localIds"></param>
    /// <param name="setFileType"></param>
    /// <returns></returns>
    public async Task<WebResult> BatchSetResFileStatusAsync(string downIds, string localIds, int setFileType)
    {
        // The keys are renamed: downIds becomes down_ids, localIds becomes ll_ids and setFileType
        // becomes set_type.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.BatchSetResFileStatus,
            new {down_ids = downIds, ll_ids = localIds, set_type = setFileType});
    }

    /// <summary>
    /// 清除资源上云标记
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public async Task<WebResult> DeleteResCloudMarkAsync(string ids)
    {
        // The comma-separated ids go out unchanged under ids, the same body shape used by
        // DeleteLocalResAsync.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.DeleteResCloudMark, new {ids});
    }

    #region ==批量上云==

    /// <summary>
    /// 确定上传
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public async Task<WebResult> ConfirmUploadAsync(string ids)
    {
        // The same ids body as the delete calls, posted to ConfirmUpload; the reply is returned
        // without inspection.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.ConfirmUpload, new {ids});
    }

    #endregion

    #region ==分类==

    /// <summary>
    /// 获得分类列表
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public List<LocalClassifyInfo> GetClassifyList(int typeId)
    {
        // This is a synchronous Post, so it blocks the calling thread until the reply arrives. A
        // null response gives null, not an empty list.
        var webResult =
            GlobalInfo.Web.Post<WebResult<List<LocalClassifyInfo>>>(UrlMyAddEnterprise.ClassList, new {typeId});

        return webResult?.data;
    }

    /// <summary>
    /// 添加分类
    /// </summary>
    /// <returns></returns>
    public WebResult<LocalClassifyInfo> AddClassify(int typeId, string name, int? parentId = null)
    {
        var jsonParaDict = GetJsonParaDict(new {typeId, name});
        // The parent key is added only when parentId has a value, so a top-level class is posted
        // without that key at all rather than with a null.
        if (parentId != null)
        {
            jsonParaDict[DBConst.ParentId] = parentId;
        }
        return GlobalInfo.Web.Post<WebResult<LocalClassifyInfo>>(UrlMyAddEnterprise.AddClass, jsonParaDict);
    }

    /// <summary>
    /// 删除分类
    /// </summary>
    /// <returns></returns>
    public async Task<bool> DeleteClassifyAsync(int classId)
    {
        // This is the only method in the class that catches exceptions. Any failure shows a
        // centered tip with the exception message appended and returns false; the other methods
        // let exceptions reach their callers.
        try
        {
            var webResult =
                await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.DelClass, new {classId});
            return webResult.IsOk;
        }
        catch (Exception ex)
        {
            GlobalInfo.Tip.ShowCenterTip("分类删除失败，请检查网络"+ex.Message);
        }

        return false;
    }

    /// <summary>
    /// 修改分类名
    /// </summary>
    /// <returns></returns>
    public async Task<bool> ModifyClassifyNameAsync(int classId, string newName)
    {
        // Only IsOk is returned, so any server message is dropped, and a null response would
        // throw.
        var webResult =
            await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.EditClassName, new {classId, newName});
        return webResult.IsOk;
    }

    /// <summary>
    /// 移动分类
    /// </summary>
    /// <returns></returns>
    public async Task<bool> MoveClassifyAsync(int classId, int toClassId, int? targetClassId, string direction)
    {
        // targetClassId is sent whether or not it has a value, and direction is passed through
        // untouched.
        var webResult =
            await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.MoveClass,
                new {classId, toClassId, targetClassId, direction});
        return webResult.IsOk;
    }

    /// <summary>
    /// 向上或向下移动分类
    /// </summary>
    /// <returns></returns>
    public async Task<bool> UpOrDownClassifyAsync(int classId, bool isUp)
    {
        // isUp goes out as a JSON boolean, not as 1/0 like the pin and often-use flags.
        var webResult =
            await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.UpOrDownClass, new {classId, isUp});
        return webResult.IsOk;
    }
    #endregion

    #region Tag

    /// <summary>
    /// 获取Tag列表
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    public async Task<List<Tuple<int, string>>> GetTagsAsync(DataType dataType)
    {
        // The list is created first, so a failed or empty reply gives an empty list, never null.
        var list = new List<Tuple<int, string>>();
        var webResult = await GlobalInfo.Web.PostJsonAsync<WebResult<List<TagInfo>>>(UrlMyAddEnterprise.TagList,
            new
            {
                type = dataType
            });
        if (webResult.IsOk && webResult.data != null)
        {
            // For example, a tag with Id 5 and Name "a" becomes the tuple (5, "a"), and server
            // order is kept.
            list.AddRange(webResult.data.Select(item => Tuple.Create(item.Id, item.Name)));
        }

        return list;
    }

    /// <summary>
    /// 添加Tag
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="name"></param>
    public async Task<WebResult<int?>> AddTagAsync(DataType dataType, string name)
    {
        // The reply's data is typed int?, so a missing value comes back as null rather than 0.
        return await GlobalInfo.Web.PostJsonAsync<WebResult<int?>>(UrlMyAddEnterprise.AddTag, new { type = dataType , name});
    }

    /// <summary>
    /// 删除Tag
    /// </summary>
    /// <param name="id"></param>
    public async Task<WebResult> DeleteTagAsync(int id)
    {
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.DelTag, new { id });
    }

    /// <summary>
    /// 编辑Tag
    /// </summary>
    /// <param name="id"></param>
    /// <param name="newName"></param>
    public async Task<WebResult> EditTagAsync(int id, string newName)
    {
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.EditTag, new { id, newName });
    }

    #endregion

    #region 渲染器

    /// <summary>
    /// 获取渲染器列表
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    public List<Tuple<int, string, bool>> GetRendererList(DataType dataType)
    {
        // Here the enum is cast to int explicitly, while the tag and add-renderer calls pass the
        // enum itself, so their JSON form depends on the serializer.
        var webResult = GlobalInfo.Web.Post<WebResult<List<object>>>(UrlMyAddEnterprise.RendererList,
            new
            {
                type = (int)dataType
            });

        var list = new List<Tuple<int, string, bool>>();
        // A non-OK or empty reply returns an empty list; a null reply would throw on IsOk.
        if (!webResult.IsOk || webResult.data == null)
        {
            return list;
        }

        foreach (var item in webResult.data)
        {
            // All three lookups must succeed, so an item lacking any of them is skipped silently.
            if (TryGetProperty<int>(item, DBConst.Id, out var id)
                && TryGetProperty<string>(item, DBConst.Name, out var name)
                && TryGetProperty<int>(item, DBConst.DefaultLib, out var isSelected))
            {
                // Only a value of exactly 1 marks the renderer as selected; for example, 1 gives
                // true, while 0 or 2 gives false.
                list.Add(Tuple.Create(id, name, isSelected == 1));
            }
        }

        return list;
    }

    /// <summary>
    /// 添加渲染器
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="name"></param>
    public async Task<WebResult<int?>> AddRendererAsync(DataType dataType, string name)
    {
        // Unlike GetRendererList, dataType is not cast to int here.
        return await GlobalInfo.Web.PostJsonAsync<WebResult<int?>>(UrlMyAddEnterprise.AddRenderer,
            new { type = dataType, name });
    }

    /// <summary>
    /// 删除渲染器
    /// </summary>
    /// <param name="id"></param>
    public async Task<WebResult> DeleteRendererAsync(int id)
    {
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.DelRenderer, new { id });
    }

    /// <summary>
    /// 编辑渲染器
    /// </summary>
    /// <param name="id"></param>
    /// <param name="newName"></param>
    public async Task<WebResult> EditRendererAsync(int id, string newName)
    {
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.EditRenderer, new { id, newName });
    }
    #endregion

    #region 添加常用/置顶

    /// <summary>
    /// 资源添加常用或者置顶
    /// </summary>
    public async Task<WebResult<LocalManagement.Models.V2.Api.ResTotalInfo>> GetResTotalAsync(DataType dataType)
    {
        // The enum is sent as its int value under type_id.
        return await GlobalInfo.Web.PostJsonAsync<WebResult<LocalManagement.Models.V2.Api.ResTotalInfo>>(UrlMyAddEnterprise.ResTotal, new { type_id = (int)dataType });
    }

    public async Task<WebResult> OftenUseOperateAsync(string ids, bool isOnline, bool isOftenUse)
    {
        // The ids string travels under the singular key id, and the bool becomes 1 or 0; for
        // example, isOftenUse true sends is_common_use 1. isOnline stays a boolean.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.OftenUse, new { isOnline, id = ids, is_common_use = isOftenUse ? 1 : 0 });
    }

    public async Task<WebResult<LocalManagement.Models.V2.Api.CloudSpaceApiInfo>> GetCloudSpaceInfoAsync()
    {
        // The empty anonymous object posts an empty JSON object as the body.
        return await GlobalInfo.Web.PostJsonAsync<WebResult<LocalManagement.Models.V2.Api.CloudSpaceApiInfo>>(UrlMyAddEnterprise.CloudSpace, new { });
    }

    public async Task<WebResult> ResSetTopAsync(bool isOnline, int id, bool isSetTop)
    {
        // isOnline picks the endpoint, DownResTop or LocalResTop, and is also sent in the body.
        // isSetTop true gives is_top 1, false gives 0.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(isOnline ? UrlMyAddEnterprise.DownResTop : UrlMyAddEnterprise.LocalResTop,
            new { isOnline, id, is_top = isSetTop ? 1 : 0 });
    }
    #endregion

    #region 设置备注

    /// <summary>
    /// 设置备注
    /// </summary>
    public async Task<bool> ResSetComputerRemarkAsync(int id, string remark)
    {
        // The id goes out as ll_id and the remark as local_mark; only IsOk is returned.
        var webResult = await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.SetComputerRemark,
            new { ll_id = id, local_mark = remark });
        return webResult.IsOk;
    }
    #endregion

    #region 更新资源被应用的次数

    /// <summary>
    /// 更新资源被应用的次数
    /// </summary>
    public async Task<bool> UpdateResUseCountAsync(bool isOnline, int id)
    {
        // Same split as ResSetTopAsync: isOnline selects the download or local endpoint and is
        // repeated in the body.
        var webResult = await GlobalInfo.Web.PostJsonAsync<WebResult>(isOnline ? UrlMyAddEnterprise.UpdateDownResUseCount : UrlMyAddEnterprise.UpdateLocalResUseCount,
            new { isOnline, id });
        return webResult.IsOk;
    }

    #endregion

    #region 批量设置资源信息

    /// <summary>
    /// 批量设置资源信息
    /// </summary>
    public async Task<WebResult> BatchSetResInfoAsync(ResEditType editType, string editValue, params ThingInfo[] thingInfos)
    {
        // Items are split by IsOnline, and each side's ll_id values are comma-joined. For example,
        // online id 4 plus offline ids 7 and 9 give online_ids "4" and offline_ids "7,9". A side
        // with no items becomes an empty string.
        var onlineIdList = thingInfos.Where(t => t.IsOnline).Select(t => t.ResApiInfo.ll_id).ToList();
        var offlineIdList = thingInfos.Where(t => !t.IsOnline).Select(t => t.ResApiInfo.ll_id).ToList();

        // This shares the BatchSetResFileStatus URL with BatchSetResFileStatusAsync, but sends
        // edit_type, edit_value and the two id lists instead of down_ids, ll_ids and set_type.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.BatchSetResFileStatus,
            new { edit_type = (int)editType, edit_value = editValue, offline_ids = string.Join(",", offlineIdList), online_ids = string.Join(",", onlineIdList) });
    }

    #endregion

    /// <summary>
    /// 获取灵感集分类列表
    /// </summary>
    /// <returns></returns>
    public async Task<Category> GetOnlineResClassifyListAsync(DataType dataType)
    {
        var webResult = await GlobalInfo.Web.PostJsonAsync<WebResult<List<Category>>>(UrlMyAddEnterprise.OnlineClassList,
            new
            {
                type = dataType
            });
        // Only the first category is returned. A null or empty data list gives null, while a null
        // response would throw.
        return webResult.data?.FirstOrDefault();
    }

    /// <summary>
    /// 删除线上灵感集资源
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public async Task<WebResult> DeleteOnlineResAsync(string ids)
    {
        // This posts to the same URL as DeleteLocalResAsync; the only difference is the extra
        // field type set to 3.
        return await GlobalInfo.Web.PostJsonAsync<WebResult>(UrlMyAddEnterprise.DeleteLocalRes, new { ids, type = 3 });
    }
}
