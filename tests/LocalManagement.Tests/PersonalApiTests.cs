using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    public class PersonalApiTests
    {
        [Fact]
        public async Task StyleListIsReadFromTheServersStyleCall()
        {
            using (var server = new LoopbackServer("{\"status\":1,\"msg\":\"ok\",\"data\":[{\"value\":3,\"label\":\"现代\"},{\"value\":5,\"label\":\"中式\"}]}"))
            {
                ApiAddress.Main = server.Url;

                var list = await LocalManagement.Apis.PersonalApi.GetStyleListAsync(DataType.Music);

                var request = Assert.Single(server.Requests);
                Assert.Equal("GET", request.Method);
                Assert.Equal("/api/common/su/style", request.Path);
                Assert.Equal(new[] { 3, 5 }, list.Select(m => m.Id));
                Assert.Equal(new[] { "现代", "中式" }, list.Select(m => m.Name));
            }
        }
    }
}
