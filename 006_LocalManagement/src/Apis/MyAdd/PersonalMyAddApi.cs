/*
 * Wraps the server endpoints behind IMyAddApi: resource listing, push, pull, delete and download,
 * cover and file OSS records, classifies, tags, renderers, pinning and use counts, batch edits and
 * the inspiration collection sync. Nearly every method builds an anonymous object whose property
 * names are the server's snake_case field names. It posts that object to a UrlMyAdd endpoint
 * through HttpPostAsync, or through GlobalInfo.Web.Post for the synchronous GetClassifyList,
 * AddClassify and GetRendererList. Most results come back as the raw WebResult, as its data
 * payload, or as a bool that is true only when status equals 1. A null response becomes null data
 * or false through the ?. operator, while a few methods fall back to empty lists or a fresh result
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi : IMyAddApi
    {
        /// <summary>
        /// The list and search share one call: SearchAsync (plain list, keyword or image search).
        /// </summary>
        public Task<List<ResApiInfo>> GetResListAsync(ListParamInfo paramInfo)
        {
            return SearchAsync(paramInfo);
        }

        /// <summary>
        /// Pushes the resource info as the model's fields (AddResource picks full or selective push).
        /// </summary>
        public Task<WebResult> PushLocalResInfoAsync(SyncParamInfo paramInfo)
        {
            return AddResource(paramInfo);
        }

        /// <summary>
        /// The ids string is posted as given under the key ids; nothing here splits or checks it.
        /// </summary>
        public async Task<WebResult> DeleteLocalResAsync(string ids)
        {
            return await HttpPostAsync<WebResult>(UrlMyAdd.DeleteLocalRes, new { ids });
        }

        public async Task<PullResApiInfo> PullLocalResInfoAsync(int resId)
        {
            // Unwraps the payload, so a null response or a response without data yields null
            // rather than an exception.
            return (await HttpPostAsync<WebResult<PullResApiInfo>>(UrlMyAdd.PullRes, new { resId }))?.data;
        }

        public async Task<GetCoverApiInfo> GetResCoverOssInfoAsync(string fileExt, long fileSize, string fileHash, int width, int height)
        {
            // Describes a cover image by extension, byte size, hash and pixel size; the first
            // three are renamed to ext, size and hash in the request.
            return (await HttpPostAsync<WebResult<GetCoverApiInfo>>(UrlMyAdd.GetCoverOss, new
            {
                ext = fileExt,
                size = fileSize,
                hash = fileHash,
                width,
                height,
            }))?.data;
        }

        public async Task<WebResult> SetResCoverOssInfoAsync(string fileExt, long fileSize, string fileHash, int width, int height, string ossUrl)
        {
            // Sends the same five cover fields as GetResCoverOssInfoAsync plus oss_url, so a
            // caller can report the stored location using the same description it queried with.
            return await HttpPostAsync<WebResult>(UrlMyAdd.SetCoverOss, new
            {
                ext = fileExt,
                size = fileSize,
                hash = fileHash,
                width,
                height,
                oss_url = ossUrl,
            });
        }

        public async Task<WebResult<CanUploadResApiInfo>> GetResUploadInfoAsync(string ids)
        {
            return await HttpPostAsync<WebResult<CanUploadResApiInfo>>(UrlMyAdd.GetUploadInfo, new { ids });
        }

        /// <summary>
        /// Same request as the cover query minus width and height, and its reply is read into the
        /// same GetCoverApiInfo type.
        /// </summary>
        public async Task<GetCoverApiInfo> GetResFileOssInfoAsync(string fileExt, long fileSize, string fileHash)
        {
            return (await HttpPostAsync<WebResult<GetCoverApiInfo>>(UrlMyAdd.GetResFileOss, new
            {
                ext = fileExt,
                size = fileSize,
                hash = fileHash,
            }))?.data;
        }

        /// <summary>
        /// Pairs with GetResFileOssInfoAsync: identical ext, size and hash fields plus oss_url.
        /// </summary>
        public async Task<WebResult> SetResFileOssInfoAsync(string fileExt, long fileSize, string fileHash, string ossUrl)
        {
            return await HttpPostAsync<WebResult>(UrlMyAdd.SetResFileOss, new
            {
                ext = fileExt,
                size = fileSize,
                hash = fileHash,
                oss_url = ossUrl,
            });
        }

        public async Task<WebResult> SyncResFileInfoAsync(int llId, string ossUrl, string computerName, int autoClear)
        {
            // Parameters are renamed on the way out: llId as ll_id, ossUrl as url, computerName as
            // comp_name, and autoClear is passed through as an int.
            return await HttpPostAsync<WebResult>(UrlMyAdd.SyncFileInfo, new
            {
                ll_id = llId,
                url = ossUrl,
                comp_name = computerName,
                auto_clear = autoClear,
            });
        }

        public async Task<LocalResDownDetailApiInfo> GetLocalResDownInfoAsync(string idList)
        {
            // idList goes out as id_list unchanged; only the data payload is returned, null when
            // the response or its data is null.
            return (await HttpPostAsync<WebResult<LocalResDownDetailApiInfo>>(UrlMyAdd.GetLocalResDownInfo, new { id_list = idList }))?.data;
        }

        public async Task<WebResult<List<LocalResDownUrlApiInfo>>> GetLocalResDownUrlAsync(string idList, int payType)
        {
            // Unlike GetLocalResDownInfoAsync this returns the whole WebResult, so callers can
            // read status and msg alongside the URL list.
            return await HttpPostAsync<WebResult<List<LocalResDownUrlApiInfo>>>(UrlMyAdd.GetLocalResDownUrl, new
            {
                id_list = idList,
                pay_type = payType,
            });
        }

        public async Task<WebResult> BatchSetResFileStatusAsync(string downIds, string localIds, int setFileType)
        {
            // Both id strings and the set_file_type code are forwarded exactly as given.
            return await HttpPostAsync<WebResult>(UrlMyAdd.BatchSetResFileStatus, new
            {
                down_ids = downIds,
                local_ids = localIds,
                set_file_type = setFileType,
            });
        }

        public async Task<WebResult> DeleteResCloudMarkAsync(string ids)
        {
            return await HttpPostAsync<WebResult>(UrlMyAdd.DeleteResCloudMark, new { ids });
        }

        public async Task<WebResult> ConfirmUploadAsync(string ids)
        {
            return await HttpPostAsync<WebResult>(UrlMyAdd.ConfirmUpload, new { ids });
        }

        /// <summary>
        /// Synchronous post through GlobalInfo.Web.Post rather than HttpPostAsync; returns the list
        /// payload, or null when the call yields no result.
        /// </summary>
        public List<LocalClassifyInfo> GetClassifyList(int typeId)
        {
            return GlobalInfo.Web.Post<WebResult<List<LocalClassifyInfo>>>(UrlMyAdd.ClassList, new
            {
                type_id = typeId
            }, true)?.data;
        }

        public WebResult<LocalClassifyInfo> AddClassify(int typeId, string name, int? parentId = null)
        {
            var data = ObjectToDictionary(new
            {
                type_id = typeId,
                name = name
            });
            // p_id is added only when a parent is given, so a top-level classify posts just
            // type_id and name with no p_id key at all; this is why the payload is a dictionary
            // from ObjectToDictionary rather than a fixed anonymous object.
            if (parentId != null) data["p_id"] = parentId;
            // A call that can't be sent gives a failed result (status 0), as the callers read it.
            return GlobalInfo.Web.Post<WebResult<LocalClassifyInfo>>(UrlMyAdd.AddClass, data, true) ?? new WebResult<LocalClassifyInfo>();
        }

        public async Task<bool> DeleteClassifyAsync(int classId)
        {
            // True only for status 1; any other status and a null response both give false, so
            // callers can't tell a refused delete from a failed call.
            return (await HttpPostAsync<WebResult>(UrlMyAdd.DelClass, new { class_id = classId }))?.status == 1;
        }

        public async Task<bool> ModifyClassifyNameAsync(int classId, string newName)
        {
            return (await HttpPostAsync<WebResult>(UrlMyAdd.EditClassName, new
            {
                class_id = classId,
                new_name = newName
            }))?.status == 1;
        }

        /// <summary>
        /// targetClassId may be null and is still posted as target_class_id; direction is passed
        /// through as given.
        /// </summary>
        public async Task<bool> MoveClassifyAsync(int classId, int toClassId, int? targetClassId, string direction)
        {
            return (await HttpPostAsync<WebResult>(UrlMyAdd.MoveClass, new
            {
                class_id = classId,
                to_class_id = toClassId,
                target_class_id = targetClassId,
                direction
            }))?.status == 1;
        }

        public async Task<bool> UpOrDownClassifyAsync(int classId, bool isUp)
        {
            // isUp maps to the literal "up" or "down" in up_or_down.
            return (await HttpPostAsync<WebResult>(UrlMyAdd.UpOrDownClass, new
            {
                class_id = classId,
                up_or_down = isUp ? "up" : "down"
            }))?.status == 1;
        }

        public async Task<List<Tuple<int, string>>> GetTagsAsync(DataType dataType)
        {
            // A null response or null data becomes an empty list, so the method never returns
            // null.
            var data = (await HttpPostAsync<WebResult<List<object>>>(UrlMyAdd.TagList, new { type_id = (int)dataType }))?.data ?? new List<object>();
            return data.Select(t =>
            {
                // The return values of TryGetProperty are ignored here, so every entry yields a
                // tuple even when a field is missing.
                CoreUtil.TryGetProperty(t, "id", out int id);
                CoreUtil.TryGetProperty(t, "name", out string name);
                return Tuple.Create(id, name);
            }).ToList();
        }

        public async Task<WebResult<int?>> AddTagAsync(DataType dataType, string name)
        {
            // The reply carries a TagInfo; only its Id is kept.
            var result = await HttpPostAsync<WebResult<TagInfo>>(UrlMyAdd.AddTag, new
            {
                type_id = (int)dataType,
                name = name
            });
            // Copies status and msg unchanged and reduces data to the new tag's id, or null when
            // the reply has no data. Example: status 1 with a TagInfo whose Id is 42 becomes
            // status 1 and data 42.
            return new WebResult<int?> { status = result.status, msg = result.msg, data = result.data?.Id };
        }

        public async Task<WebResult> DeleteTagAsync(int id)
        {
            return await HttpPostAsync<WebResult>(UrlMyAdd.DelTag, new { id = id });
        }

        public async Task<WebResult> EditTagAsync(int id, string newName)
        {
            // newName is sent as new_name; the tag is addressed by id alone, with no type_id.
            return await HttpPostAsync<WebResult>(UrlMyAdd.EditTag, new
            {
                id = id,
                new_name = newName
            });
        }

        /// <summary>
        /// Synchronous like GetClassifyList.
        /// </summary>
        public List<Tuple<int, string, bool>> GetRendererList(DataType dataType)
        {
            var result = GlobalInfo.Web.Post<WebResult<List<object>>>(UrlMyAdd.RendererList, new
            {
                type_id = (int)dataType,
            }, true);
            var list = new List<Tuple<int, string, bool>>();
            // A null result, a result that is not IsOk, or null data gives an empty list, never
            // null.
            if (result?.IsOk != true || result.data == null) return list;
            foreach (var o in result.data)
            {
                // Unlike GetTagsAsync, an entry is kept only when id, name and is_sign are all
                // read; is_sign 1 becomes true and any other number false. Example: id 7, name
                // "V", is_sign 0 gives (7, "V", false), while an entry without is_sign is dropped.
                if (CoreUtil.TryGetProperty<int>(o, "id", out var id) &&
                    CoreUtil.TryGetProperty<string>(o, "name", out var name) &&
                    CoreUtil.TryGetProperty<int>(o, "is_sign", out var isSign))
                    list.Add(Tuple.Create(id, name, isSign == 1));
            }
            return list;
        }

        public async Task<WebResult<int?>> AddRendererAsync(DataType dataType, string name)
        {
            // The response is read as TagInfo (id and name) only to get the new renderer's id.
            var result = await HttpPostAsync<WebResult<TagInfo>>(UrlMyAdd.AddRenderer, new
            {
                type_id = (int)dataType,
                name = name
            });
            // Same reduction as AddTagAsync: status and msg copied, data reduced to the new id or
            // null.
            return new WebResult<int?> { status = result.status, msg = result.msg, data = result.data?.Id };
        }

        public async Task<WebResult> DeleteRendererAsync(int id)
        {
            return await HttpPostAsync<WebResult>(UrlMyAdd.DelRenderer, new { id = id });
        }

        public async Task<WebResult> EditRendererAsync(int id, string newName)
        {
            return await HttpPostAsync<WebResult>(UrlMyAdd.EditRenderer, new
            {
                id = id,
                new_name = newName
            });
        }

        public async Task<WebResult<LocalManagement.Models.V2.Api.ResTotalInfo>> GetResTotalAsync(DataType dataType)
        {
            return await HttpPostAsync<WebResult<LocalManagement.Models.V2.Api.ResTotalInfo>>(UrlMyAdd.ResTotal, new { type_id = (int)dataType });
        }

        public async Task<WebResult> OftenUseOperateAsync(string ids, bool isOnline, bool isOftenUse)
        {
            // Both flags go out as 1 or 0, and ids is sent under the singular key id.
            return await HttpPostAsync<WebResult>(UrlMyAdd.OftenUse, new { is_online = isOnline ? 1 : 0, id = ids, is_common_use = isOftenUse ? 1 : 0 });
        }

        public async Task<WebResult<LocalManagement.Models.V2.Api.CloudSpaceApiInfo>> GetCloudSpaceInfoAsync()
        {
            // The endpoint takes no parameters, so an empty object is posted.
            return await HttpPostAsync<WebResult<LocalManagement.Models.V2.Api.CloudSpaceApiInfo>>(UrlMyAdd.CloudSpace, new { });
        }

        public async Task<WebResult> ResSetTopAsync(bool isOnline, int id, bool isSetTop)
        {
            // isOnline both selects DownResTop or LocalResTop and is sent as is_online 1 or 0;
            // type is 1 when isSetTop is true, else 0.
            return await HttpPostAsync<WebResult>(isOnline ? UrlMyAdd.DownResTop : UrlMyAdd.LocalResTop, new
            {
                is_online = isOnline ? 1 : 0,
                id,
                type = isSetTop ? 1 : 0
            });
        }

        public async Task<bool> ResSetComputerRemarkAsync(int id, string remark)
        {
            // The reply is typed WebResult<string> but only status is read; true only for 1.
            return (await HttpPostAsync<WebResult<string>>(UrlMyAdd.SetComputerRemark, new { id, remark }))?.status == 1;
        }

        public async Task<bool> UpdateResUseCountAsync(bool isOnline, int id)
        {
            // Same endpoint choice as ResSetTopAsync: isOnline picks UpdateDownResUseCount or
            // UpdateLocalResUseCount and is also sent as is_online.
            return (await HttpPostAsync<WebResult<string>>(isOnline ? UrlMyAdd.UpdateDownResUseCount : UrlMyAdd.UpdateLocalResUseCount, new { is_online = isOnline ? 1 : 0, id }))?.status == 1;
        }

        public async Task<WebResult> BatchSetResInfoAsync(ResEditType editType, string editValue, params ThingInfo[] thingInfos)
        {
            // Only online things are included and their ResApiInfo supplies the ids; things that
            // are not online are dropped without notice.
            var apiInfos = thingInfos.Where(t => t.IsOnline).Select(o => o.ResApiInfo);
            var batchApiInfo = new ResBatchEditApiInfo();
            foreach (var apiInfo in apiInfos)
            {
                // Both ids are appended in the same pass, one res_id and one spec_id per resource,
                // which keeps the two lists aligned by position.
                batchApiInfo.resId.Add(apiInfo.res_id);
                batchApiInfo.specId.Add(apiInfo.spec_id);
            }
            // editValue is used only for a name or tag edit; for any other editType both name and
            // tag_id go out as empty strings. Example: editType Tags with editValue "3,5" sends
            // name "" and tag_id "3,5".
            var name = editType == ResEditType.Name ? editValue : "";
            var tagId = editType == ResEditType.Tags ? editValue : "";
            // The remaining fields and the id lists come from the batchApiInfo *Param properties.
            return await HttpPostAsync<WebResult>(UrlMyAdd.BatchSetResInfo, new
            {
                name,
                class_id = batchApiInfo.ClassIdParam,
                type_id = batchApiInfo.TypeIdParam,
                style_id = batchApiInfo.StyleIdParam,
                tag_id = tagId,
                is_public = batchApiInfo.PublicParam,
                model_pay = batchApiInfo.PayParam,
                res_id = batchApiInfo.ResIdParam,
                spec_id = batchApiInfo.SpecIdParam,
            });
        }

        #region ~灵感直通车~
        /// <summary>
        /// 灵感直通车 — 拉取归集列表
        /// </summary>
        public async Task<SyncInfo> PullSyncList(int pageindex, int pagecount, int coll_id = -1)
        {
            object parm;
            // coll_id is left out of the request when it is -1 or less, which includes the
            // default; 0 and above are sent. Example: PullSyncList(1, 20) posts only pageindex and
            // pagecount, while PullSyncList(1, 20, 5) adds coll_id 5.
            if (coll_id <= -1)
                parm = new
                {
                    pageindex,
                    pagecount,
                };
            else
                parm = new
                {
                    pageindex,
                    pagecount,
                    coll_id
                };

            return (await HttpPostAsync<WebResult<SyncInfo>>(UrlMyAdd.PullListInspiration, parm))?.data;
        }

        /// <summary>
        /// 灵感直通车 — 同步归集数据
        /// </summary>
        public async Task<SyncResult> SyncInspirationInfo(int coll_id, string coll_name,
            string style_id, string class_id, string tags, string extra,
            List<ImageOnlineInfo> list)
        {
            // All seven values are posted under their parameter names, including the image list;
            // only the SyncResult payload is returned, or null.
            return (await HttpPostAsync<WebResult<SyncResult>>(UrlMyAdd.SyncInspiration, new
            {
                coll_id,
                coll_name,
                style_id,
                class_id,
                tags,
                extra,
                list
            }, false))?.data;
        }

        /// <summary>
        /// 灵感直通车 — 上传归集图片数据
        /// </summary>
        public async Task<bool> UploadSyncInspirationInfo(int coll_id, int index, int is_cover, string file_url, string file_hash, int file_width, int file_height, string file_ext, long file_size)
        {
            // The reply is read as WebResult<SyncResult> but only its status counts: true for 1.
            return (await HttpPostAsync<WebResult<SyncResult>>(UrlMyAdd.UploadInspiration, new
            {
                coll_id,
                index,
                is_cover,
                file_url,
                file_hash,
                file_width,
                file_height,
                file_ext,
                file_size
            }, false))?.status == 1;
        }

        /// <summary>
        /// 灵感直通车 — 删除归集任务
        /// </summary>
        public async Task<bool> DeleteInspirationSyncInfo(int coll_id)
        {
            // Success means status 1; the SyncInfo payload is never read.
            return (await HttpPostAsync<WebResult<SyncInfo>>(UrlMyAdd.DeleteInspiration, new { coll_id }))?.status == 1;
        }

        /// <summary>
        /// 灵感直通车 — 删除归集任务某图
        /// </summary>
        public async Task<bool> DeleteInspirationImageSyncInfo(int coll_id, int index)
        {
            // Both coll_id and index are posted together to address one image of the collection.
            return (await HttpPostAsync<WebResult<SyncInfo>>(UrlMyAdd.DeleteInspirationImage, new { coll_id, index }))?.status == 1;
        }

        public async Task<List<PictureInfo>> GetInspirationRes(int coll_id)
        {
            // Returns the picture list payload, or null when the call gives no result or no data.
            return (await HttpPostAsync<WebResult<List<PictureInfo>>>(UrlMyAdd.GetResInspiration, new { coll_id }))?.data;
        }
        #endregion

        /// <summary>
        /// 我要加 — 获取素材分类列表
        /// </summary>
        /// <param name="dataType">类型</param>
        public async Task<Category> GetOnlineResClassifyListAsync(DataType dataType)
        {
            // The payload is taken as an untyped object, turned back into text with ToString and
            // parsed again by JsonHelper so nested fields can be read by name. When the response
            // or its data is null, ToString is skipped and the deserializer receives null.
            var categoryObj = JsonHelper.JsonDeserialize<object>((await HttpPostAsync<WebResult<object>>(UrlMyAdd.OnlineClassList, new
            {
                type_id = (int)dataType
            }))?.data?.ToString());
            // A missing parsed object gives null rather than an empty category.
            if (categoryObj == null) return null;
            // sumnum becomes the count of the root category built below.
            CoreUtil.TryGetProperty<long>(categoryObj, "sumnum", out var count);

            GlobalInfo.Log.Info($"获取素材分类，总数 - {count}");
            CoreUtil.TryGetProperty(categoryObj, "data", out List<object> list);
            // A missing data list also gives null rather than an empty category.
            if (list == null) return null;
            var classList = list?.Select(Parse)?.ToList() ?? new List<Category.Item>();

            // The result is a single root node holding every top-level classify, with the server's
            // sumnum as its count.
            return new Category
            {
                Name = "全部",
                Count = count,
                List = classList
            };

            Category.Item Parse(object item)
            {
                CoreUtil.TryGetProperty<int>(item, "id", out var id);
                CoreUtil.TryGetProperty<string>(item, "name", out var name);
                CoreUtil.TryGetProperty<long>(item, "count", out var count);
                // Child nodes are read straight into Category.Item objects rather than through
                // Parse; a missing nodes field becomes an empty list.
                CoreUtil.TryGetProperty(item, "nodes", out List<Category.Item> childList);
                var result = new Category.Item
                {
                    Id = id,
                    Name = name,
                    Count = count,
                    List = childList ?? new List<Category.Item>()
                };
                // InitList runs on each top-level item after its List has been set.
                result.InitList();
                return result;
            }
        }


        /// <summary>
        /// 删除云端资源
        /// </summary>
        /// <param name="ids">数据ID</param>
        public async Task<WebResult> DeleteOnlineResAsync(string ids)
        {
            // ids is posted as given, under the key ids.
            return await HttpPostAsync<WebResult>(UrlMyAdd.DelOnlineRes, new { ids = ids });
        }
    }
}
