using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Panorama.API;
using Panorama.Models;
using PelneZa;
using Xunit;

namespace Panorama.Tests
{
    public class PersonalPanoramaTests
    {
        static BackstageServer Serve(string reply)
        {
            var server = new BackstageServer(reply);
            ApiAddress.Main = server.Address;
            return server;
        }

        [Fact]
        public async Task PanoramaListPostsTheFiltersAndReadsThePage()
        {
            using (var server = Serve("{\"code\":1,\"msg\":\"ok\",\"data\":{\"Items\":[{\"vr_id\":7,\"vr_name\":\"Hall\",\"img_status\":1}],\"Total\":12}}"))
            {
                var page = await new PersonalPanorama().PanoramaList(3, 5, 0, 0, 2, 10, "hall");

                Assert.Equal("/VirtualMember/Backstage/PanoramaList", server.Path);
                var body = JObject.Parse(server.Body);
                Assert.Equal(3, (int)body["typeid"]);
                Assert.Equal(5, (int)body["memberid"]);
                Assert.Equal(2, (int)body["pageindex"]);
                Assert.Equal("hall", (string)body["keyword"]);
                Assert.True(page.IsOk);
                Assert.Equal(12, page.data.total);
                Assert.Equal(7, page.data.list[0].Id);
                Assert.Equal("Hall", page.data.list[0].Name);
                Assert.Equal(PanoramaComposition.Succeeded, page.data.list[0].CompositionState);
            }
        }

        [Fact]
        public async Task PanoramaDetailKeepsTheServerData()
        {
            using (var server = Serve("{\"code\":1,\"msg\":\"ok\",\"data\":{\"vr_id\":9,\"share_url\":\"http://127.0.0.1/s/9\",\"view_url\":\"http://127.0.0.1/v/9\"}}"))
            {
                var data = await new PersonalPanorama().PanoramaDetail(9);

                Assert.Equal("/VirtualMember/Backstage/PanoramaDetail?id=9", server.Path);
                Assert.Equal(9, data.Id);
                Assert.Equal("http://127.0.0.1/s/9", data.ShareUrl);
                Assert.Equal("http://127.0.0.1/v/9", data.ViewUrl);
            }
        }

        [Fact]
        public async Task SaveSettingsSendsJoinedIdsAndSucceeds()
        {
            using (var server = Serve("{\"code\":1,\"msg\":\"saved\",\"data\":null}"))
            {
                var result = await new PersonalPanorama().SaveSettings(new List<int> { 3, 7, 9 }, 2, true, 6, false, true);

                var body = JObject.Parse(server.Body);
                Assert.Equal("3,7,9", (string)body["id"]);
                Assert.Equal(6, (int)body["speed"]);
                Assert.Equal(1, result.status);
            }
        }

        [Fact]
        public async Task GetSettingsHandsOnTheSettingsJson()
        {
            using (Serve("{\"code\":1,\"msg\":\"ok\",\"data\":{\"is_autorotate\":1,\"autorotate_speed\":8}}"))
            {
                var result = await new PersonalPanorama().GetSettings(4);

                Assert.Equal(1, result.status);
                Assert.Equal(8, (int)JObject.Parse(result.data.ToString())["autorotate_speed"]);
            }
        }

        [Fact]
        public async Task RefusedRequestCarriesTheServerMessage()
        {
            using (Serve("{\"code\":0,\"msg\":\"denied\",\"data\":null}"))
            {
                var library = await new PersonalPanorama().PanoramaLibrary(1, 20);
                var copy = await new PersonalPanorama().Copy(4, "copy");

                Assert.False(library.IsOk);
                Assert.Equal("denied", library.msg);
                Assert.False(copy.IsOk);
                Assert.Equal("denied", copy.msg);
            }
        }

        /// <summary>
        /// An offline start (no server, nobody signed in): the section's categories and list give failed results, no throw.
        /// </summary>
        [Fact]
        public async Task RequestToAClosedPortGivesTheFailedResult()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            ApiAddress.Main = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            GlobalInfo.UserInfo = null;

            var page = await new PersonalPanorama().PanoramaList(0, 0, 0, 0, 1, 8, "hall");

            Assert.False((await new PersonalPanorama().PanoramaClass()).IsOk);
            Assert.False(page.IsOk);
            Assert.Empty(page.data.list);
        }

        [Fact]
        public async Task CheckCompositingGivesTheServerStatusOrMinusOne()
        {
            using (var server = Serve("{\"code\":2,\"msg\":\"failed\",\"data\":null}"))
            {
                Assert.Equal(2, await new PersonalPanorama().PanoramaCheckCompositing(31));
                Assert.Equal(31, (int)JObject.Parse(server.Body)["id"]);
            }
            using (Serve("{\"code\":0,\"msg\":\"no such work\",\"data\":null}"))
            {
                Assert.Equal(-1, await new PersonalPanorama().PanoramaCheckCompositing(31));
            }
        }

        [Fact]
        public async Task UploadSendsEachLocalImageAsAPartAndReportsProgress()
        {
            var dir = Path.Combine(Path.GetTempPath(), "panorama-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var first = Path.Combine(dir, "east.jpg");
            var second = Path.Combine(dir, "west.jpg");
            File.WriteAllBytes(first, new byte[20000]);
            File.WriteAllBytes(second, new byte[30000]);
            var images = new List<PanoramaDataImage>
            {
                new PanoramaDataImage { id = 0, img = first, order = 0 },
                new PanoramaDataImage { id = 0, img = second, order = 1 },
                new PanoramaDataImage { id = 12, img = "http://127.0.0.1/lib/12.jpg" },
            };
            var reported = new List<double>();
            using (var server = Serve("{\"code\":1,\"msg\":\"ok\",\"data\":{\"vr_id\":31}}"))
            {
                var result = await new PersonalPanorama().PanoramaUpload("Hall", 2, images, true, false, 2, (p, done, total) => reported.Add(p));

                Assert.Equal("/VirtualMember/Backstage/PanoramaUpload", server.Path);
                Assert.StartsWith("multipart/form-data", server.ContentType);
                Assert.Contains("name=0; filename=east.jpg", server.Body);
                Assert.Contains("name=1; filename=west.jpg", server.Body);
                Assert.DoesNotContain("12.jpg", server.Body);
                Assert.Contains("name=typeid", server.Body);
                Assert.Equal(1, result.status);
                Assert.Equal(31, (int)((JToken)result.data)["vr_id"]);
                Assert.Equal(100, reported[reported.Count - 1]);
            }
        }

        [Fact]
        public async Task EnterpriseObjUploadPostsToTheApiAddress()
        {
            using (var server = Serve("{\"status\":1,\"msg\":\"ok\"}"))
            {
                var images = new List<PanoramaDataImage> { new PanoramaDataImage { id = 12, order = 3 } };
                var result = await new EnterprisePanorama().UploadObjAsync("Hall", 1, true, false, 2, images, null);

                Assert.Equal("/api/v1/enterprise_panorama_object", server.Path);
                Assert.Equal(1, result.status);
            }
        }

        /// <summary>
        /// A source whose read fails partway, as a file on a lost network drive does.
        /// </summary>
        sealed class FailingSource : MemoryStream
        {
            public FailingSource() : base(new byte[10000]) { }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (Position > 0)
                    throw new IOException("read failed");
                return base.Read(buffer, offset, count);
            }
        }

        [Fact]
        public async Task UploadPartWhoseSourceFailsFaultsItsTask()
        {
            var part = new ProgressHttpContent(1, 1, new FailingSource(), 10000);

            await Assert.ThrowsAnyAsync<Exception>(() => part.CopyToAsync(new MemoryStream()));
        }
    }
}
