using Newtonsoft.Json.Linq;
using PelneZa;
using SyviLix.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    /// <summary>
    /// SoldaLix's requests as its LiuYunKuUtil.SendLykOperate sends them: Base64 of the system code page's bytes
    /// of the result-file path, or of the JSON parameters that name it; the answer is the one line in that file.
    /// </summary>
    public class LykOperateReceiverTests
    {
        static string Base64(string text) => Convert.ToBase64String(Encoding.Default.GetBytes(text));

        static string ResultFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".result");

        static string Params(string json, string resultFile) => Base64(json.Replace("RESULT", JsonConvertString(resultFile)));

        static string JsonConvertString(string text) => Newtonsoft.Json.JsonConvert.SerializeObject(text);

        [Fact]
        public async Task SignedInIsAnsweredInTheFileThePayloadNames()
        {
            GlobalInfo.UserInfo = new PelneZa.ViewModels.UserViewModels.UserViewModel { userId = "1" };
            GlobalInfo.UserToken = "t-1";
            var file = ResultFile();
            var answer = LykOperateReceiver.Receive(LykOperateReceiver.LykOperate.IsLogin, Base64(file));
            Assert.True(File.Exists(file));
            await answer;
            Assert.Equal(new[] { "True" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public async Task ClassifyListComesFrom006sServiceInTheShapeOfSoldaLixsTreeNode()
        {
            object asked = null;
            GlobalInfo.Service.Register(new Service("MyAdd.GetAllClassify", o =>
            {
                asked = o;
                return new Result(true, new List<object> { Tuple.Create(DataType.Model, -1, "未分类", 0), Tuple.Create(DataType.Model, 5, "椅子", 3) });
            }));
            try
            {
                var file = ResultFile();
                await LykOperateReceiver.Receive(LykOperateReceiver.LykOperate.GetClassifyList, Params("{\"dataType\":1,\"ResultFilePath\":RESULT}", file));
                Assert.Equal(1, asked);
                var list = JArray.Parse(Encoding.Default.GetString(Convert.FromBase64String(File.ReadAllLines(file)[0])));
                Assert.Equal(2, list.Count);
                Assert.Equal(5, (int)list[1]["Id"]);
                Assert.Equal("椅子", (string)list[1]["Name"]);
                Assert.Equal(3, (int)list[1]["ParentId"]);
                Assert.Equal(1, (int)list[1]["DataType"]);
                File.Delete(file);
            }
            finally
            {
                GlobalInfo.Service.UnRegister("MyAdd.GetAllClassify");
            }
        }

        [Fact]
        public async Task NewFolderGoesTo006sAddServiceAndItsIdIsTheAnswer()
        {
            object asked = null;
            GlobalInfo.Service.Register(new Service("MyAdd.AddClassify", o => { asked = o; return new Result(true, 12); }));
            try
            {
                var file = ResultFile();
                await LykOperateReceiver.Receive(LykOperateReceiver.LykOperate.AddNewClassify, Params("{\"dataType\":2,\"name\":\"木纹\",\"parentId\":-1,\"ResultFilePath\":RESULT}", file));
                Assert.Equal(new[] { "12" }, File.ReadAllLines(file));
                Assert.Equal(DataType.Material, CoreUtil.GetProperty<DataType>(asked, "DataType"));
                Assert.Equal("木纹", CoreUtil.GetProperty<string>(asked, "Name"));
                Assert.Equal(-1, CoreUtil.GetProperty<int>(asked, "Level"));
                File.Delete(file);
            }
            finally
            {
                GlobalInfo.Service.UnRegister("MyAdd.AddClassify");
            }
        }

        [Fact]
        public async Task WithoutTheLocalLibraryLoadedTheListAnswerIsFail()
        {
            GlobalInfo.Service.UnRegister("MyAdd.GetAllClassify");
            var file = ResultFile();
            await LykOperateReceiver.Receive(LykOperateReceiver.LykOperate.GetClassifyList, Params("{\"dataType\":1,\"ResultFilePath\":RESULT}", file));
            Assert.Equal(new[] { "fail" }, File.ReadAllLines(file));
            File.Delete(file);
        }
    }
}
