/*
 * Pushes each local item that has a source file and a usable cover image to the remote service one
 * at a time, awaiting every lookup and upload in turn. For each item it resolves the cover's
 * remote URL and dimensions, takes a file size from stored metadata or a fresh query, then sends
 * them and reports progress or the error message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : ScreenEx
    {
        /// <summary>
        /// 构建远程资源
        /// </summary>
        private async Task BuildResAsync()
        {
            // pushedCount rises for every item visited, skipped ones included, while itemIndex
            // counts only successful pushes, so a notice of 5-3-10 means five items seen, three
            // pushed, ten in total.
            var pushedCount = 0;
            var itemIndex = 0;
            // Read once, so every cache URL in this run uses the same directory choice.
            bool useTempDir = GlobalCache.IsFixedSize;

            foreach (var thingInfo in Items)
            {
                var sizeQuery = new ResourceSizeQuery();
                pushedCount++;
                if (!thingInfo.IsHaveSourceFile)
                {
                    continue;
                }

                var resImg = thingInfo.ImageList.FirstOrDefault(first => first.IsCover);
                // Items without a cover, with an empty cover path or with a cover stored as a .zip
                // file are skipped without a notice.
                if (resImg == null || string.IsNullOrEmpty(resImg.ImageRelativePath) || resImg.ImageRelativePath.EndsWith(".zip"))
                {
                    continue;
                }

                var imageList = new List<ImageInfo> {new ImageInfo(resImg.ImageRelativePath) {IsCover = true}};
                sizeQuery.Thing = thingInfo;
                var resInfo = sizeQuery.Thing.ResDetailInfo;
                var syncParamInfo = new SyncParamInfo {LocalResId = resInfo.Id};
                var imageInfo = imageList.FirstOrDefault(first => first.IsCover) ?? imageList.FirstOrDefault();
                if (imageInfo == null)
                {
                    continue;
                }

                // A null result skips the item silently; otherwise the tuple carries the URL,
                // width and height.
                var imageUrlInfo = await SyncResUtil.GetImageOssUrl(imageInfo.ImageUrl);
                if (imageUrlInfo == null)
                {
                    continue;
                }

                syncParamInfo.ResCover = imageUrlInfo.Item1;
                syncParamInfo.ResCoverWidth = imageUrlInfo.Item2;
                syncParamInfo.ResCoverHeight = imageUrlInfo.Item3;

                // With no stored size, the size is computed from renderer paths held as JSON; a
                // stored size string is converted to a number instead.
                if (resInfo.FileSize == null)
                {
                    sizeQuery.RendererPaths = resInfo.RendererList.JsonDeserialize<List<RendererPath>>();
                    var size = await NasUtil.ExecuteTask<long>(sizeQuery.GetResourceSize);
                    syncParamInfo.FileSize = size;
                }
                else
                {
                    syncParamInfo.FileSize = SyncResUtil.SizeStrToLong(resInfo.FileSize);
                }

                var pushResult = await MyAddApi.GetMyAddApi().PushLocalResInfoAsync(syncParamInfo);
                if (pushResult.IsOk)
                {
                    ImageHostUtil.BuildImageUrlActive(GlobalCache.GetCacheImageUrl(useTempDir, syncParamInfo.ResCover), decode: false);
                    itemIndex++;
                    NoticeUtil.ShowNotice(NoticeType.提示, string.Format("日志报告: Conut-Index:{0}-{1}-{2}", pushedCount, itemIndex, Items.Count));
                }
                else
                {
                    NoticeUtil.ShowNotice(NoticeType.错误, pushResult.msg);
                }
            }

            // Shown after the loop, however many pushes failed.
            NoticeUtil.ShowNotice(NoticeType.提示, "已执行发布资源到线上指令");
        }
    }
}
