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
            using (var server = new LoopbackServer("{\"status\":1,\"data\":{\"fav_info\":[]}}"))
            {
                UseServer(server.Prefix);
                UrlDownload.tag_detail_add = server.Prefix + "module/Tag/tagadd";
                // As CollectViewModel.SelectTag stores the resources the collect window was opened with.
                var failures = await RequestManager.AddToTag(7, new[] { new PelneZa.Models.ResDto { LLID = 11 }, new PelneZa.Models.ResDto { LLID = 12 } });

                Assert.Empty(failures);
                var added = server.Requests.FindAll(r => r.path == "/module/Tag/tagadd");
                Assert.Equal(2, added.Count);
                Assert.Contains("tag_id=7", added[0].body);
                Assert.Contains("ll_id=11", added[0].body);
                Assert.Contains("ll_id=12", added[1].body);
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

    /// <summary>
    /// Answers every request with the same JSON and records each path and body.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly System.Net.HttpListener _listener = new System.Net.HttpListener();
        public string Prefix { get; }
        public System.Collections.Generic.List<(string path, string body)> Requests { get; } = new System.Collections.Generic.List<(string path, string body)>();

        public LoopbackServer(string json)
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Prefix = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    var ctx = await _listener.GetContextAsync();
                    using (var reader = new System.IO.StreamReader(ctx.Request.InputStream))
                    {
                        var body = reader.ReadToEnd();
                        lock (Requests)
                            Requests.Add((ctx.Request.Url.AbsolutePath, body));
                    }
                    var bytes = System.Text.Encoding.UTF8.GetBytes(json);
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
        }

        public void Dispose() => _listener.Close();
    }
}
