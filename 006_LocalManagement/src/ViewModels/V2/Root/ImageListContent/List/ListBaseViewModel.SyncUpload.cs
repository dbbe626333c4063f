/*
 * Pushes each item in Items that has a source file to the my-add API one at a time, sending its
 * class id and local id. Successes and failures are only logged, and a final log line gives the
 * total pushed.
 */
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    /// <summary>
    /// 我的收藏的虚拟类
    /// </summary>
    public partial class ListBaseViewModel : ScreenEx
    {
        /// <summary>
        /// 同步我的添加-需要上传的数据
        /// </summary>
        /// <returns></returns>
        public async Task SyncMyAddOfLocalDatasNeedUploadAsync()
        {
            // itemIndex counts every item, including skipped ones, so the logged position matches
            // the place in Items; pushedCount counts only successful pushes.
            var itemIndex = 0;
            var pushedCount = 0;
            foreach (var thingInfo in Items)
            {
                itemIndex++;
                if (!thingInfo.IsHaveSourceFile)
                {
                    continue;
                }

                var localRes = (LocalRes) thingInfo.ResDetailInfo;
                var syncParamInfo = new SyncParamInfo
                {
                    ClassId = localRes.ResClassifyId,
                    LocalResId = localRes.Id
                };
                // Each push is awaited before the next item, so requests run one after another.
                var result = await MyAddApi.GetMyAddApi().PushLocalResInfoAsync(syncParamInfo);
                if (result.IsOk)
                {
                    pushedCount++;
                    LogUtil.Logger.Info($"第 {itemIndex} 个，已提交 {pushedCount} 个，共 {Items.Count} 个");
                }
                else
                {
                    // A failed push is logged and the loop goes on, so it is left out of
                    // pushedCount.
                    LogUtil.Logger.Error($"上传出错了：{result.msg}");
                }
            }

            LogUtil.Logger.Info($"同步完成，共提交 {pushedCount} 个");
        }
    }
}
