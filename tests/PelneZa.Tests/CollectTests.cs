using System;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Model;
using PelneZa.ViewModels;
using Xunit;

namespace PelneZa.Tests
{
    /// <summary>
    /// These tests point UrlDownload's shared addresses at their server, so they run alone, after the others.
    /// </summary>
    [CollectionDefinition("UrlDownload addresses", DisableParallelization = true)]
    public class UrlDownloadAddresses { }

    /// <summary>
    /// Favourites and the tag picker through the favourites/tag API of DownloadApiBase.
    /// </summary>
    [Collection("UrlDownload addresses")]
    public class CollectTests : IDisposable
    {
        private readonly string tagDetail, tagList, renameTag, tagDetailAdd;

        public CollectTests()
        {
            if (ApiAddress.Main == null)
                ApiAddress.Main = "http://127.0.0.1:1/";
            tagDetail = UrlDownload.tag_detail;
            tagList = UrlDownload.tag_list;
            renameTag = UrlDownload.renameTag;
            tagDetailAdd = UrlDownload.tag_detail_add;
        }

        public void Dispose()
        {
            UrlDownload.tag_detail = tagDetail;
            UrlDownload.tag_list = tagList;
            UrlDownload.renameTag = renameTag;
            UrlDownload.tag_detail_add = tagDetailAdd;
        }

        private static void UseServer(string prefix)
        {
            UrlDownload.tag_detail = prefix + "module/Tag/index";
            UrlDownload.tag_list = prefix + "module/Tag/index";
            UrlDownload.renameTag = prefix + "api/module/renameTag";
        }

        [Fact]
        public async Task AFavouritesFolderIsReadPageByPageIntoResources()
        {
            using (var server = new OneShotServer("{\"status\":1,\"data\":{\"fav_info\":[{\"ll_id\":11,\"res_name\":\"chair\",\"res_img_324\":\"http://127.0.0.1/a.jpg\",\"ll_id_alias\":\"x11\"}]}}"))
            {
                UseServer(server.Prefix);
                var page = new CollectDetailParams { pagecount = 20 };
                var list = await WebCache.instance.GetDataList(page, true, DataType.collectfile, new DataPost { tagId = 7 });

                Assert.Single(list);
                Assert.Equal(11, list[0].LLID);
                Assert.Equal("chair", list[0].ResName);
                Assert.Equal("http://127.0.0.1/a.jpg", list[0].Img324Url);
                Assert.Contains("tag_id=7", server.Body);
                Assert.Contains("pageindex=0", server.Body);
                Assert.Contains("pagecount=20", server.Body);
            }
        }

        [Fact]
        public async Task ChoosingATagStoresTheResourcesInIt()
        {
            using (var server = new OneShotServer("{\"status\":1}"))
            {
                UrlDownload.tag_detail_add = server.Prefix + "module/Tag/tagadd";
                // As CollectViewModel.SelectTag stores the resources the collect window was opened with.
                var failures = await RequestManager.AddToTag(7, new[] { new PelneZa.Models.ResDto { LLID = 11 } });

                Assert.Empty(failures);
                Assert.Equal("/module/Tag/tagadd", server.Path);
                Assert.Contains("tag_id=7", server.Body);
                Assert.Contains("ll_id=11", server.Body);
            }
        }

        [Fact]
        public async Task TheTagPickerListsTheTagsOfItsDataType()
        {
            using (var server = new OneShotServer("{\"status\":1,\"data\":{\"list\":[{\"tag_id\":3,\"tag_name\":\"wood\",\"res_type\":0}]}}"))
            {
                UseServer(server.Prefix);
                var result = await RequestManager.GetTagsByDataType(DataType.collecttag);

                Assert.True(result.IsOk);
                Assert.Equal("wood", result.Data[0].TagName);
                Assert.Contains("res_type=" + (int)DataType.collecttag, server.Body);
            }
        }

        [Fact]
        public async Task TheTagPickerChecksTheTagsItIsHandedByName()
        {
            using (var server = new OneShotServer("{\"status\":1,\"data\":{\"list\":[{\"tag_id\":3,\"tag_name\":\"wood\",\"res_type\":0},{\"tag_id\":4,\"tag_name\":\"metal\",\"res_type\":0}]}}"))
            {
                UseServer(server.Prefix);
                // As the resource detail page opens it: with the resource's tag names.
                var picker = new TagViewModel(DataType.collecttag, "metal");
                picker.InitData();
                for (int i = 0; i < 100 && picker.Items == null; i++)
                    await Task.Delay(50);

                Assert.False(picker.Items[0].IsSelected);
                Assert.True(picker.Items[1].IsSelected);
            }
        }

        [Fact]
        public async Task ARenamedTagTakesTheNewNameOnceTheServerAccepts()
        {
            using (var server = new OneShotServer("{\"status\":1,\"msg\":\"ok\"}"))
            {
                UseServer(server.Prefix);
                var node = new TagNode(DataType.collecttag, 5, "old");
                node.EndRename("new");
                for (int i = 0; i < 100 && node.Name != "new"; i++)
                    await Task.Delay(50);

                Assert.Equal("new", node.Name);
                Assert.Contains("tag_id=5", server.Body);
                Assert.Contains("tag_name=new", server.Body);
            }
        }
    }
}
