using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;

namespace LocalManagement.Interfaces
{
    /// <summary>
    /// The "MyAdd" library on the server: personal (PersonalMyAddApi) or enterprise (EnterpriseMyAddApi).
    /// </summary>
    public interface IMyAddApi
    {
        List<LocalClassifyInfo> GetClassifyList(int typeId);

        List<Tuple<int, string, bool>> GetRendererList(DataType dataType);

        WebResult<LocalClassifyInfo> AddClassify(int typeId, string name, int? parentId = null);

        Task<Category> GetOnlineResClassifyListAsync(DataType dataType);

        Task<GetCoverApiInfo> GetResCoverOssInfoAsync(string fileExt, long fileSize, string fileHash, int width, int height);

        Task<GetCoverApiInfo> GetResFileOssInfoAsync(string fileExt, long fileSize, string fileHash);

        Task<List<PictureInfo>> GetInspirationRes(int coll_id);

        Task<List<ResApiInfo>> GetResListAsync(ListParamInfo paramInfo);

        Task<List<Tuple<int, string>>> GetTagsAsync(DataType dataType);

        Task<LocalResDownDetailApiInfo> GetLocalResDownInfoAsync(string idList);

        Task<PullResApiInfo> PullLocalResInfoAsync(int resId);

        Task<SyncInfo> PullSyncList(int pageindex, int pagecount, int coll_id = -1);

        Task<SyncResult> SyncInspirationInfo(int coll_id, string coll_name, string style_id, string class_id, string tags, string extra, List<ImageOnlineInfo> list);

        Task<bool> UploadSyncInspirationInfo(int coll_id, int index, int is_cover, string file_url, string file_hash, int file_width, int file_height, string file_ext, long file_size);

        Task<WebResult<CanUploadResApiInfo>> GetResUploadInfoAsync(string ids);

        Task<WebResult<List<LocalResDownUrlApiInfo>>> GetLocalResDownUrlAsync(string idList, int payType);

        Task<WebResult<int?>> AddRendererAsync(DataType dataType, string name);

        Task<WebResult<int?>> AddTagAsync(DataType dataType, string name);

        Task<WebResult> BatchSetResFileStatusAsync(string downIds, string localIds, int setFileType);

        Task<WebResult> BatchSetResInfoAsync(ResEditType editType, string editValue, params ThingInfo[] thingInfos);

        Task<WebResult> ConfirmUploadAsync(string ids);

        Task<WebResult> DeleteLocalResAsync(string ids);

        Task<WebResult> DeleteOnlineResAsync(string ids);

        Task<WebResult> DeleteRendererAsync(int id);

        Task<WebResult> DeleteResCloudMarkAsync(string ids);

        Task<WebResult> DeleteTagAsync(int id);

        Task<WebResult> EditRendererAsync(int id, string newName);

        Task<WebResult> EditTagAsync(int id, string newName);

        Task<WebResult> PushLocalResInfoAsync(SyncParamInfo paramInfo);

        Task<WebResult> ResSetTopAsync(bool isOnline, int id, bool isSetTop);

        Task<WebResult<LocalManagement.Models.V2.Api.ResTotalInfo>> GetResTotalAsync(DataType dataType);

        Task<WebResult> OftenUseOperateAsync(string ids, bool isOnline, bool isOftenUse);

        Task<WebResult<LocalManagement.Models.V2.Api.CloudSpaceApiInfo>> GetCloudSpaceInfoAsync();

        Task<WebResult> SetResCoverOssInfoAsync(string fileExt, long fileSize, string fileHash, int width, int height, string ossUrl);

        Task<WebResult> SetResFileOssInfoAsync(string fileExt, long fileSize, string fileHash, string ossUrl);

        Task<WebResult> SyncResFileInfoAsync(int llId, string ossUrl, string computerName, int autoClear);

        Task<bool> DeleteClassifyAsync(int classId);

        Task<bool> DeleteInspirationImageSyncInfo(int coll_id, int index);

        Task<bool> DeleteInspirationSyncInfo(int coll_id);

        Task<bool> ModifyClassifyNameAsync(int classId, string newName);

        Task<bool> MoveClassifyAsync(int classId, int toClassId, int? targetClassId, string direction);

        Task<bool> ResSetComputerRemarkAsync(int id, string remark);

        Task<bool> UpOrDownClassifyAsync(int classId, bool isUp);

        Task<bool> UpdateResUseCountAsync(bool isOnline, int id);
    }
}
