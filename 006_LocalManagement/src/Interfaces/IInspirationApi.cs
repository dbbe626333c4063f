/*
 * Declares the asynchronous calls for inspiration resources: paged lists, directories, upload
 * preparation, add, edit, detail, delete, batch edit, download info, tags and groups, plus a
 * binding check. Most return a WebResult, some with a payload; GetClassifyListAsync, GetTagsAsync
 * and CheckBindAsync return their values directly. GetImgOssAsync and UploadInfoAsync both take
 * the images as a list of lists of ImgLocalInfo.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;

namespace LocalManagement.Interfaces
{

    public interface IInspirationApi
    {
        Task<WebResult<PageData<InspirationApiInfo>>> GetResListAsync(
            InspirationListParamInfo paramInfo);

        Task<List<LocalClassifyInfo>> GetClassifyListAsync();

        /// <summary>
        /// parentId defaults to null; the WebResult carries a LocalClassifyInfo.
        /// </summary>
        Task<WebResult<LocalClassifyInfo>> AddClassifyAsync(string name, int? parentId = null);

        Task<WebResult> DeleteClassifyAsync(int classId);

        Task<WebResult> ModifyClassifyNameAsync(int classId, string newName);

        /// <summary>
        /// 移动目录
        /// </summary>
        /// <param name="classId">当前目录</param>
        /// <param name="toClassId">目录上下移动，发生对调的目录</param>
        /// <param name="targetClassId"></param>
        /// <param name="direction"></param>
        Task<WebResult> MoveClassifyAsync(int classId, int toClassId, int? targetClassId, string direction);

        /// <summary>
        /// 获取上传文件的OOS地址
        /// </summary>
        Task<WebResult<InspirationOssInfo>> GetImgOssAsync(List<List<ImgLocalInfo>> imgInfoList);

        /// <summary>
        /// 获取已上传的图片信息
        /// </summary>
        /// <param name="imgInfoList"></param>
        /// <returns>k:文件夹下的所有文件名 v0:文件id v1:文件截图的最大边长</returns>
        Task<WebResult<Dictionary<string, Dictionary<string, int>>>> UploadInfoAsync(List<List<ImgLocalInfo>> imgInfoList);

        Task<WebResult> AddResAsync(InspirationAddInfo addInfo);

        Task<WebResult> EditResAsync(InspirationAddInfo addInfo);

        Task<WebResult<InspirationAddInfo>> GetResDetailAsync(int id);

        /// <summary>
        /// params lets a caller pass one id, several ids or an int array; a call with no ids also
        /// compiles.
        /// </summary>
        Task<WebResult> DeleteResAsync(params int[] inspirationIds);

        /// <summary>
        /// editType selects one of the six InspirationEditType kinds, editValue is a single string
        /// for the call, and params accepts any number of InspirationInfo items.
        /// </summary>
        Task<WebResult> BatchSetResInfoAsync(InspirationEditType editType, string editValue,
            params InspirationInfo[] thingInfos);

        Task<WebResult<List<object>>> GetResDownloadInfoAsync(string ids);

        /// <summary>
        /// Tags come as Tuple&lt;int, string&gt; pairs with no WebResult wrapper.
        /// </summary>
        Task<List<Tuple<int, string>>> GetTagsAsync();

        Task<WebResult<int?>> AddTagAsync(string name);

        Task<WebResult> DeleteTagAsync(int id);

        Task<WebResult> EditTagAsync(int id, string newName);

        Task<WebResult<int?>> AddGroupAsync(string name, int? classId);

        /// <summary>
        /// 获取绑定信息
        /// </summary>
        Task<bool> CheckBindAsync();
    }

}
