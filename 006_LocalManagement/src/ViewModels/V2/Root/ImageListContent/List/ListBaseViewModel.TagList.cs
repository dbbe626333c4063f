/*
 * Deletes the tags of seven data types through remote APIs, then appends a marker to the keywords
 * of each list item that has a source file and saves that item to the local database. All tag
 * deletions finish before any item is touched. The marker lets a repeated run skip items it
 * already updated.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel:ScreenEx
    {
        private const string KeyWordsMarker = "<keywords-marker>";
        private const string TagCleanupFinishedMessage = "<tag-cleanup-finished>";
        private const string ModifyResProgressFormat = "<modify-res-progress> {0} {1} {2}";
        private const string ModifyResFinishedFormat = "<modify-res-finished> {0}";

        /// <summary>
        /// Each deletion and each database write is awaited before the next starts, so no two
        /// requests overlap.
        /// </summary>
        private async Task SetTagListAsync()
        {
            // Only these seven types are visited; tags of any other type are left alone.
            var dataTypes = new List<DataType>();
            dataTypes.Add(DataType.动画);
            dataTypes.Add(DataType.插图);
            dataTypes.Add(DataType.漫画);
            dataTypes.Add(DataType.头像);
            dataTypes.Add(DataType.游戏CG);
            dataTypes.Add(DataType.画绘);
            dataTypes.Add(DataType.绅士漫画);

            foreach (var dataType in dataTypes)
            {
                var tags = await GlobalCache.GetTagListAsync(dataType, false);

                foreach (var tag in tags)
                {
                    string tagName = tag.Name;
                    if (tagName + KeyWordsMarker == tagName)
                    {
                        continue;
                    }

                    WebResult webResult;
                    // Tags of 绅士漫画 are deleted through the inspiration API; every other listed
                    // type goes through the MyAdd API.
                    switch (dataType)
                    {
                        case DataType.绅士漫画:
                            webResult = await MyAddApi.GetInspirationApi().DeleteTagAsync(tag.Id.GetNotNull());
                            break;
                        default:
                            webResult = await MyAddApi.GetMyAddApi().DeleteTagAsync(tag.Id.GetNotNull());
                            break;
                    }
                }
            }

            LogUtil.Logger.Info(TagCleanupFinishedMessage);

            int index = 0;
            int count = 0;
            foreach (var thing in Items)
            {
                if (!thing.IsHaveSourceFile)
                {
                    continue;
                }

                // A null KeyWords concatenates to the bare marker, so items without keywords still
                // get marked.
                string keyWords = thing.ResDetailInfo.KeyWords + KeyWordsMarker;
                // Keywords that already end with the marker come from an earlier run, so the
                // marker is never appended twice; the ordinal compare matches it exactly.
                if (thing.ResDetailInfo.KeyWords != null && thing.ResDetailInfo.KeyWords.EndsWith(KeyWordsMarker, System.StringComparison.Ordinal))
                {
                    continue;
                }

                thing.ResDetailInfo.KeyWords = keyWords;

                // The write runs on the thread pool, and only an empty result from ModifyRes
                // raises count.
                var result = await Task.Run(() => LocalManagement.Utils.DataBase.MyAddDbUtil.ModifyRes(thing));
                if (!result.Any())
                {
                    count++;
                    LogUtil.Logger.Info(string.Format(ModifyResProgressFormat, index, count, Items.Count));
                }
            }

            // Reports how many items ModifyRes returned an empty result for.
            LogUtil.Logger.Info(string.Format(ModifyResFinishedFormat, count));
        }
    }
}
