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
            return await InspirationListNetwork(paramInfo);
        }

        /// <summary>
        /// 获取所有的分类列表
        /// </summary>
        public async Task<List<LocalClassifyInfo>> GetClassifyListAsync()
        {
            return (await GlobalInfo.Web.PostAsync<
                WebResult<List<LocalClassifyInfo>>>(UrlInspirationEnterprise.ClassList,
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
            return await MoveClass(classId, toClassId, targetClassId, direction);
        }











        /// <summary>
        /// 获取阿里oss上传信息
        /// </summary>
        public async Task<WebResult<InspirationOssInfo>> GetImgOssAsync(
            List<List<ImgLocalInfo>> imgInfoList)
        {
            var sendUrl = GlobalInfo.IsEnterprise ? UrlInspirationEnterprise.GetImgOss : UrlInspiration.GetImgOss;
            // One entry per group: extension of the last image, hash of the first.
            var imgList = new List<Dictionary<string, object>>();
            foreach (var item in imgInfoList)
            {
                imgList.Add(new Dictionary<string, object>
                {
                    ["extension"] = item.Last().Extension,
                    ["hash"] = item.First().Hash
                });
            }
            return await GlobalInfo.Web.PostAsync<WebResult<InspirationOssInfo>>(sendUrl, new { props = JsonHelper.JsonSerializer(imgList) }, true);
        }

        /// <summary>
        /// 获取上传图片信息
        /// </summary>
        public async Task<WebResult<Dictionary<string, Dictionary<string, int>>>> UploadInfoAsync(
            List<List<ImgLocalInfo>> imgInfoList)
        {
            return await BatchUploadImg(imgInfoList);
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        public async Task<WebResult> AddResAsync(InspirationAddInfo addInfo)
        {
            var postData = await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.AddRes,
                addInfo.GetDictionary(), true);

            return postData;

        }

        /// <summary>
        /// 编辑资源
        /// </summary>
        public async Task<WebResult> EditResAsync(InspirationAddInfo addInfo)
        {
            var postData = await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.EditRes,
                addInfo.GetDictionary(), true);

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
                UrlInspirationEnterprise.DetailRes,
                    postDatas, true);
            return postData;
        }

        /// <summary>
        /// 删除资源
        /// </summary>
        public async Task<WebResult> DeleteResAsync(params int[] inspirationIds)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.DelRes,
                new Dictionary<string, object>()
                {
                    ["inspiration_id"] = string.Join(",", inspirationIds)
                }, true);
        }
        /// <summary>
        /// 批量设置分类或标签
        /// </summary>
        public async Task<WebResult> BatchSetResInfoAsync(InspirationEditType editType, string editValue, params InspirationInfo[] thingInfos)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(
                UrlInspirationEnterprise.BatchSetRes,
                new
                {
                    type = (int)editType,
                    value = editValue,
                    resIds = string.Join(",", thingInfos.Select(p => p.ApiInfo.inspiration_id))
                }, true);
        }

        /// <summary>
        /// 获取创意下载信息
        /// </summary>
        public async Task<WebResult<List<object>>> GetResDownloadInfoAsync(string ids)
        {
            return await GlobalInfo.Web.PostAsync<WebResult<List<object>>>(
                UrlInspirationEnterprise.DownloadRes,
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
            return await InspirationTagListNetwork();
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
                Status = postData.Status,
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
                UrlInspirationEnterprise.CheckBind, null, true)).IsOk;
        }

        #endregion


        public InspirationApi()
        {
        }
    }
}
