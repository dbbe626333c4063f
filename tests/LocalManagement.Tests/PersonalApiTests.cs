using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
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

        [Fact]
        public async Task TextAdvertIsTheGeneralApisTopTextAdvert()
        {
            using (var server = new LoopbackServer("{\"status\":1,\"msg\":\"ok\",\"data\":{\"ad_id\":7,\"place_id\":2,\"ad_content\":\"新品\",\"ad_link\":\"http://127.0.0.1/a\"}}"))
            {
                ApiAddress.Main = server.Url;

                var result = await LocalManagement.Apis.PersonalApi.GetTextAdvertInfoAsync();

                var request = Assert.Single(server.Requests);
                Assert.EndsWith("Ad/Text/Top", request.Path);
                Assert.True(result.IsOk);
                Assert.Equal(7, result.data.ad_id);
                Assert.Equal("新品", result.data.ad_content);
                Assert.Equal("http://127.0.0.1/a", result.data.ad_link);
            }
        }
    }
}
