using System.Threading.Tasks;
using LocalManagement.Apis.Collect;
using Newtonsoft.Json.Linq;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class CollectApiTests
    {
        [Fact]
        public async Task AddingToAFolderPostsTheIdsAsJsonToTheCollectCall()
        {
            using (var server = new LoopbackServer("{\"status\":1,\"msg\":\"ok\"}"))
            {
                ApiAddress.Main = server.Url;

                var result = await new CollectApi().AddResAsync("11,12", 5);

                var request = Assert.Single(server.Requests);
                Assert.Equal("POST", request.Method);
                Assert.Equal("/userresources/add", request.Path);
                Assert.StartsWith("application/json", request.ContentType);
                var body = JObject.Parse(request.Body);
                Assert.Equal("11,12", (string)body["llIds"]);
                Assert.Equal(5, (int)body["id"]);
                Assert.True(result.IsOk);
            }
        }
    }
}
