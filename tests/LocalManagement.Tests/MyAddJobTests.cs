using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class MyAddJobTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "myadd-" + Guid.NewGuid().ToString("N"));

        public MyAddJobTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch { }
        }

        [Fact]
        public async Task ListWithoutSearchTextAsksForThePlainList()
        {
            using (var server = new LoopbackServer("{\"status\":1,\"msg\":\"ok\",\"data\":[{\"ll_id\":8,\"res_name\":\"chair\"}]}"))
            {
                ApiAddress.Main = server.Url;

                // A new list query leaves Keyword and SearchImage unset, as the list does.
                var list = await new PersonalMyAddApi().GetResListAsync(new ListParamInfo(DataType.Model));

                var request = Assert.Single(server.Requests);
                Assert.Equal("/Stores/ResInfo/ResList", request.Path);
                Assert.Equal("chair", Assert.Single(list).res_name);
            }
        }

        [Fact]
        public async Task MyAddCallsWithNoServerGiveFailedResults()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ApiAddress.Main = $"http://127.0.0.1:{port}";

            Assert.False((await new PersonalMyAddApi().AddTagAsync(DataType.Model, "metal")).IsOk);
            Assert.False(new PersonalMyAddApi().AddClassify((int)DataType.Model, "chairs").IsOk);
            Assert.False(await new PersonalMyAddApi().ChangeClassName(3, "chairs"));
            Assert.Empty(new PersonalMyAddApi().GetRendererList(DataType.Model));
        }

        [Fact]
        public async Task PersonalAddGoesIntoTheChosenDatabaseUnderTheDataPath()
        {
            GlobalInfo.ProgramStartupInfo = new PelneZa.Models.ProgramStartupInfo { CacheBasePath = _dir + Path.DirectorySeparatorChar };
            var res = new LocalRes { ResName = "lamp", ResType = 1, UserId = 5, ResRelativePath = "lamp" };

            var dir = await new MyAddDbUtil(false).Db.AddLocalRes(res);

            var localDir = Path.Combine(GlobalInfo.DataPath, "MyAdd", "Local");
            Assert.True(File.Exists(Path.Combine(localDir, "Database", "enterprise_res.db")));
            Assert.Equal(Path.Combine(localDir, "Resource", res.Id), dir);
            Assert.Equal("lamp", Assert.Single(await new MyAddDbUtil(false).Db.GetLocalResByUserId(null, 5)).ResName);
            // The related resources keep their own database.
            Assert.Empty(await new MyAddDbUtil(true).Db.GetLocalResByUserId(null, 5));
        }

        [Fact]
        public void DownloadDialogWithAnEmptyPayTypeListSelectsNothing()
        {
            // LoadData selects the first pay type the server listed; the list can be empty.
            var vm = new LocalManagement.ViewModels.MyAdd.Cloud.DownloadLocalResViewModel();

            vm.SelPayTypeItem = vm.PayTypeItems.FirstOrDefault();

            Assert.Null(vm.SelPayTypeItem);
            Assert.False(vm.IsShowRechargeTip);
            Assert.Null(vm.QrCodeUrl);
        }

        [Fact]
        public void CoverIsCutFromTheMiddleToTheListRatio()
        {
            var source = Path.Combine(_dir, "wide.png");
            var cover = Path.Combine(_dir, "cover.png");
            using (var img = new Bitmap(400, 200))
            {
                using (var g = Graphics.FromImage(img))
                {
                    g.Clear(Color.Red);
                    g.FillRectangle(Brushes.Blue, 72, 0, 256, 200);
                }
                img.Save(source, ImageFormat.Png);
            }

            Assert.True(CutImageUtil.LykRuleCropImage(source, cover, out var width, out var height));

            Assert.Equal(256, width);
            Assert.Equal(200, height);
            using (var img = new Bitmap(cover))
            {
                Assert.Equal(256, img.Width);
                Assert.Equal(Color.Blue.ToArgb(), img.GetPixel(0, 100).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), img.GetPixel(255, 100).ToArgb());
            }
        }

        [Fact]
        public void BatchQueryWithEmptyPixelAndSizeBoxesKeepsThePictures()
        {
            // The pixel and size boxes start empty; the query still ranks the pictures.
            var vm = new LocalManagement.ViewModels.MyAdd.Batch.FeatureBatchAddViewModel(DataType.Model);
            var pic = Path.Combine(_dir, "chair.jpg");

            var ret = (System.Collections.Generic.List<string>)vm.GetType().GetMethod("FiltersPictures", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(vm, new object[] { new System.Collections.Generic.List<string> { pic }, "chair", null });

            Assert.Equal(pic, Assert.Single(ret));
        }
    }
}
