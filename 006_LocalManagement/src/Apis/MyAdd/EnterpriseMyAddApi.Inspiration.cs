using System.Collections.Generic;
using System.Threading.Tasks;
using LocalManagement.Models.Api.Inspiration;

namespace LocalManagement.Apis.MyAdd;

/// <summary>
/// Inspiration sync has no enterprise endpoints; like the OSS calls of UrlMyAddEnterprise it goes to
/// the personal ones.
/// </summary>
public partial class EnterpriseMyAddApi
{
    private readonly PersonalMyAddApi _inspirationSync = new PersonalMyAddApi();

    public Task<SyncInfo> PullSyncList(int pageindex, int pagecount, int coll_id = -1)
        => _inspirationSync.PullSyncList(pageindex, pagecount, coll_id);

    public Task<SyncResult> SyncInspirationInfo(int coll_id, string coll_name, string style_id, string class_id, string tags, string extra, List<ImageOnlineInfo> list)
        => _inspirationSync.SyncInspirationInfo(coll_id, coll_name, style_id, class_id, tags, extra, list);

    public Task<bool> UploadSyncInspirationInfo(int coll_id, int index, int is_cover, string file_url, string file_hash, int file_width, int file_height, string file_ext, long file_size)
        => _inspirationSync.UploadSyncInspirationInfo(coll_id, index, is_cover, file_url, file_hash, file_width, file_height, file_ext, file_size);

    public Task<bool> DeleteInspirationSyncInfo(int coll_id)
        => _inspirationSync.DeleteInspirationSyncInfo(coll_id);

    public Task<bool> DeleteInspirationImageSyncInfo(int coll_id, int index)
        => _inspirationSync.DeleteInspirationImageSyncInfo(coll_id, index);

    public Task<List<PictureInfo>> GetInspirationRes(int coll_id)
        => _inspirationSync.GetInspirationRes(coll_id);
}
