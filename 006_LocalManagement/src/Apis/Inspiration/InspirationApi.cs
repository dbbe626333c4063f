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
using LocalManagement.Models.Inspiration;

namespace LocalManagement.Apis.Inspiration
{
    /// <summary>
    /// 点子wallpaper相关接口
    /// </summary>
    public partial class InspirationApi : IInspirationApi
    {

        /// <summary>
        /// 获取点子列表
        /// </summary>
        public async Task<WebResult<PageData<InspirationApiInfo>>> GetResListAsync(
            InspirationListParamInfo paramInfo)
        {
            Dictionary<string, object> postDatas = new Dictionary<string, object>()
            {
                ["page"] = paramInfo.Page,
                ["pageSize"] = paramInfo.PageSize,
                ["onlyId"] = ApiHelper.MachineCode,
                ["classify"] = paramInfo.ClassifyId?.ToJoinString(),
#if StoreApp
#elif LangTest
#else
               ["homeImg"] = 0,
#endif

#if LangTest
#elif StoreApp
#else
                ["packageType"] = "LiuyunkuVideoWallpaperV2",
#endif

            };
            if (paramInfo.SearchName != null)
                postDatas.Add("txt", paramInfo.SearchName);
            if (paramInfo.KeyId>-1)
            {
                postDatas.Add("key_id", paramInfo.KeyId);                 
            }
            if(paramInfo.Type!=InspirationListType.Normal)
                postDatas.Add("type", paramInfo.ApiTypeName);
            if (paramInfo.Tid.HasValue)
                postDatas.Add("tid", paramInfo.Tid);
            if (paramInfo.EditClass != null)
            {
                var apiClassify=(Action<List<string>>) ((end) =>
                {
                    postDatas.Add("classId",end.ToJoinString());
                    postDatas.Add("editClassType", "add");
                });
                switch (paramInfo.EditClass.RecordState)
                {
                    case InspirationClass_RecordState.Edited:
                        apiClassify((List<string>) paramInfo.EditClass.NewValue );
                        break;
                    case InspirationClass_RecordState.Lock:
                        apiClassify((List<string>) paramInfo.EditClass.OldValue );
                        break;
                    case InspirationClass_RecordState.Reset:
                    {
                        postDatas.Add("classId", ListManagement<LocalClassifyInfo>.AllList
                            .Where(c => !c.IsLib).Select(p => $"{p.Id}").ToJoinString());
                        postDatas.Add("editClassType", "reduce");
                        break;
                    }

                }
               
            }
            if (paramInfo.GroupId.HasValue)
                postDatas.Add("gid", paramInfo.GroupId);
            if (paramInfo.EditTags != null)
            {
                var apiTags=(Action<List<InspirationTagOrClassInfo>>) ((end) =>
                {
                    postDatas.Add("tag",end.Select(p=>p.Name).ToJoinString());
                    postDatas.Add("editTagType", "add");
                });
                switch (paramInfo.EditTags.RecordState)
                {
                    case InspirationClass_RecordState.Edited:
                        apiTags((List<InspirationTagOrClassInfo>) paramInfo.EditTags.NewValue );
                        break;
                    case InspirationClass_RecordState.Lock:
                        apiTags((List<InspirationTagOrClassInfo>) paramInfo.EditTags.OldValue );
                        break;
                    case InspirationClass_RecordState.Reset:
                    {
                        postDatas.Add("tag",ListManagement<InspirationTagOrClassInfo>.AllList
                            .Where(c => !c.IsLib).Select(p=>p.Name).ToJoinString());
                        postDatas.Add("editTagType", "reduce");
                        break;
                    }

                }
            }

#if Test
            postDatas.Add("onlyLookUpDisabled", "1");
#endif
            var postData = await GlobalInfo.Web.PostAsync<
                    WebResult<PageData<InspirationApiInfo>>>(UrlInspirationEnterprise.ParseList,
                    postDatas, true);
            if (postData.Data != null)
            {
                foreach (var item in postData.Data.Data)
                {
                    item.initDatas();
                }
            }


            return postData;
        }

        /// <summary>
        /// 获取所有的分类列表
        /// </summary>
        public async Task<List<LocalClassifyInfo>> GetClassifyListAsync()
        {
            return (await GlobalInfo.Web.PostAsync<
                WebResult<List<LocalClassifyInfo>>>(UrlInspirationEnterprise.GetClass,
                new Dictionary<string, object>(), true)).Data;
        }

        /// <summary>
        /// 添加分类
        /// </summary>
        public async Task<WebResult<LocalClassifyInfo>> AddClassifyAsync(string name, int? parentId = null)
        {
            Dictionary<string, object> postDatas = new Dictionary<string, object>()
            {
                ["name"] = name,
#if Test
                ["seriesAdd"] = 1
#endif
            };
            if (parentId != null)
                postDatas["class_id"] = parentId;
            return await GlobalInfo.Web.PostAsync<WebResult<LocalClassifyInfo>>(
#if StoreApp
                UrlInspiration.AddClass,
#else
                UrlInspirationEnterprise.AddClass,
#endif
                postDatas, true);
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        public async Task<WebResult> DeleteClassifyAsync(int classId)
        {
            Dictionary<string, object> postDatas = new Dictionary<string, object>()
            {
                ["class_id"] = classId
            };
            return await GlobalInfo.Web.PostAsync<WebResult>(
#if StoreApp
                UrlInspiration.DelClass,
#else
                UrlInspirationEnterprise.DelClass,
#endif
                postDatas, true);
        }
        /// <summary>
        /// 修改分类名称
        /// </summary>
        public async Task<WebResult> ModifyClassifyNameAsync(int classId, string newName)
        {
            Dictionary<string, object> postDatas = new Dictionary<string, object>()
            {
                ["class_id"] = classId,
                ["name"] = newName,
            };
            return await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.EditClassName, postDatas, true);
        }

        /// <summary>
        /// 移动分类
        /// </summary>
        public async Task<WebResult> MoveClassifyAsync(int classId, int toClassId, int? targetClassId, string direction)
        {
            Dictionary<string, object> postDatas = new Dictionary<string, object>()
            {
                ["class_id"] = classId,
                ["to_class_id"] = toClassId,
                ["targetId"] = targetClassId,
                ["direction"] = direction,
            };
            return await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.MoveClassify, postDatas, true);
        }











        /// <summary>
        /// 获取阿里oss上传信息
        /// </summary>
        public async Task<WebResult<InspirationOssInfo>> GetImgOssAsync(
            List<List<ImgLocalInfo>> imgInfoList)
        {
             var postNames = imgInfoList.SelectMany(datas => datas.Select((data, index) => new
            {
                index,
                ContentName = $"{data.Config.Kind}-{DateTime.Now.ToSourceTimeStamp()}-{index}" +
#if StoreApp
                $".{data.FileType}",
#else
                $"{(data.RealFilePath ?? data.FilePath).SafeGetFileInfo().Extension}"
#endif
            })).ToList();
            Dictionary<string, object> postDatas = new Dictionary<string, object>()
            {
                ["onlyId"] = ApiHelper.MachineCode,
                ["names"] = postNames.Select((p, i) => $"names[{i}][name]={p.ContentName}")
                    .ToUrlString("&"),
                ["imgLen"]=postNames.Count
            };
            var postData = await GlobalInfo.Web.PostAsync<WebResult<
                InspirationOssInfo>>(
#if StoreApp
                UrlInspiration.GetOssWebsite,
#else
                UrlInspiration.GetImgOss,
#endif
                postDatas, true);
            postData.Data.UploadDatas.Count = postNames.Count;
            if (imgInfoList.Count(p => p.Count > 1) == 0)
            {
                postData.Data.UploadDatas.Multi=false;
            }
            setOssFilePath();

            return postData;

            void setOssFilePath()
            {
                var ds = postNames.Select(p => new
                {p.index, p.ContentName, OssUrl = $"{postData.Data.UploadDatas.BasePath}{p.ContentName}"})
                    .ToList();
                var localMulti = ds.Where(p => p.index == 0).Select(p => p.OssUrl).ToList();
                var localCover = ds.Where(p => p.index == 1)
                    .Select(p => new {p.OssUrl, p.ContentName}).FirstOrDefault();
                if (localCover == null)
                {
                    localMulti.ForEach(p =>
                    {
                        postData.Data.UploadDatas.Multi = false;
                        localCover = new {OssUrl = p, ContentName = p};
                    });
                }
                imgInfoList[0].ForEach(p => p.OssFilePath = localMulti);
                imgInfoList[1][0].OssFilePath = new List<string>()
                    {localCover.OssUrl+imgInfoList[1][0].Config.HandleImageStr};
                imgInfoList[1][0].ContentName = localCover.ContentName;
            }
        }

        /// <summary>
        /// 获取上传图片信息
        /// </summary>
        public async Task<WebResult<Dictionary<string, Dictionary<string, int>>>> UploadInfoAsync(
            List<List<ImgLocalInfo>> imgInfoList)
        {
            Dictionary<string, object> postDatas = new Dictionary<string, object>()
            {
                ["paramId"] = Global.CacheData.GetValue(CacheDataType.ObjectCode)?.ToStr(),
                ["needAuth"] = 1,
                ["machineCode"] = ApiHelper.MachineCode,
            };
            var res = await GlobalInfo.Web.PostAsync<WebResult<
                    Dictionary<string, Dictionary<string, int>>>>(
#if StoreApp
                UrlMaterial.Upload,
#else
                UrlInspiration.UploadImgInfo,
#endif
                postDatas);
            return res;
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        public async Task<WebResult> AddResAsync(InspirationAddInfo addInfo)
        {
            addInfo.DtuType = 1;
            HandleAddRes(addInfo);
            var postData = await GlobalInfo.Web.PostAsync<WebResult>(

#if StoreApp
                UrlInspiration.Add,
#else
                UrlInspirationEnterprise.Add,
#endif
                addInfo.ToPostDatas(true), true);

            return postData;

        }

        /// <summary>
        /// 编辑资源
        /// </summary>
        public async Task<WebResult> EditResAsync(InspirationAddInfo addInfo)
        {
            addInfo.DtuType = 2;
            HandleAddRes(addInfo);
            var postData = await GlobalInfo.Web.PostAsync<WebResult>(

#if StoreApp
                UrlInspiration.Edit,
#else
                UrlInspirationEnterprise.Edit,
#endif
                addInfo.ToPostDatas(true), true);

            return postData;

        }

        /// <summary>
        /// 获取详细
        /// </summary>
        public async Task<WebResult<InspirationAddInfo>> GetResDetailAsync(int id)
        {
            var postDatas = new Dictionary<string, object>()
            {
                ["inspiration_id"] = id,
            };
            var postData = await GlobalInfo.Web.
                PostAsync<WebResult<InspirationAddInfo>>(
#if StoreApp
                UrlInspiration.Detail,
#else
                UrlInspirationEnterprise.Detail,
#endif
                    postDatas, true);
            if(postData.Data!=null)
                postData.Data.DtuType = 2;
            return postData;
        }

        /// <summary>
        /// 删除资源
        /// </summary>
        public async Task<WebResult> DeleteResAsync(params int[] inspirationIds)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(
#if StoreApp
                UrlInspiration.Delete,
#else
                UrlInspirationEnterprise.Delete,
#endif
                new Dictionary<string, object>()
                {
                    ["inspiration_id"] = inspirationIds.ToJoinString()
                }, true);
        }
        /// <summary>
        /// 批量设置分类或标签
        /// </summary>
        public async Task<WebResult> BatchSetResInfoAsync(InspirationEditType editType, string editValue, params InspirationInfo[] thingInfos)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.BatchSet,
                new Dictionary<string, object>()
                {
                    ["reqMode"]= editType==InspirationEditType.NewAddClassify?"1":"2",
                    [editType == InspirationEditType.NewAddClassify ? "classId" : "tag"] = editValue,
                    ["id"] = thingInfos.Select(p=>p.ApiInfo.inspiration_id).ToJoinString()
                }, true);
        }

        /// <summary>
        /// 获取创意下载信息
        /// </summary>
        public async Task<WebResult<List<object>>> GetResDownloadInfoAsync(string ids)
        {
            return await GlobalInfo.Web.PostAsync<WebResult<List<object>>>(
                UrlInspirationEnterprise.Download,
                new Dictionary<string, object>()
                {
                    ["inspiration_id"] = ids
                }, true);
        }


        #region 点子标签

        /// <summary>
        /// 获取标签列表
        /// </summary>
        public async Task<List<Tuple<int, string>>> GetTagsAsync()
        {
            var postData = await GlobalInfo.Web.PostAsync <WebResult<
                List<Tuple<int, string>>>>(
                UrlInspirationEnterprise.Tags);
            return postData.Data;
        }

        /// <summary>
        /// 添加标签
        /// </summary>
        public async Task<WebResult<int?>> AddTagAsync(string name)
        {
            var postDatas = new Dictionary<string, object>()
            {
                ["name"] = name,
            };
            var postData = await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.AddTag,
                postDatas, true);
           
            return new WebResult<int?>()
            {
                IsSuccessful = postData.IsSuccessful,
                Message = postData.Message,
            };
        }

        /// <summary>
        /// 删除标签
        /// </summary>
        /// <param name="id"></param>
        public async Task<WebResult> DeleteTagAsync(int id)
        {
            var postDatas = new Dictionary<string, object>()
            {
                ["id"] = id,
            };
            var postData = await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.DelTag,
                postDatas, true);
            return postData;
        }

        /// <summary>
        /// 编辑标签名称
        /// </summary>
        public async Task<WebResult> EditTagAsync(int id, string newName)
        {
            var postDatas = new Dictionary<string, object>()
            {
                ["id"] = id,
                ["name"] = newName,
            };
            var postData = await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.EditTag,
                postDatas, true);
            return postData;
        }
        #endregion

        #region 创意分组
        /// <summary>
        /// 添加分组
        /// </summary>
        public async Task<WebResult<int?>> AddGroupAsync(string name, int? classId)
        {
            var postDatas = new Dictionary<string, object>()
            {
                ["groupName"] = name,
                ["type"] = "LiuyunkuVideoWallpaperV2",
            };
            if (classId.HasValue)
                postDatas["classId"] = classId;
            WebResult<int?> postData = await GlobalInfo.Web.
                PostAsync<WebResult<int?>>(UrlInspirationEnterprise.AddGroup,
                    postDatas, true);
            return postData;
        }


        #endregion

        #region 企业资料

        /// <summary>
        /// 检查是否已绑定
        /// </summary>
        public async Task<bool> CheckBindAsync()
        {
            return (await GlobalInfo.Web.PostAsync<WebResult>(
                UrlMaterialEnterprise.IsBind)).IsSuccessful;
        }

        #endregion


        public InspirationApi()
        {
        }
    }
}
