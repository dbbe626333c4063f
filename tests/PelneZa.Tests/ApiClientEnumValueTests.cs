using System.Threading.Tasks;
using PelneZa.Models;
using Xunit;

namespace PelneZa.Tests
{
    public class ApiClientEnumValueTests
    {
        [Fact]
        public async Task AnEnumIsSentAsItsNumber()
        {
            using (var server = new OneShotServer("{\"status\":1,\"msg\":\"ok\"}"))
            {
                await new ApiClient().PostAsync<WebResult>(server.Prefix + "api/list", new SearchResInfo(DataType.Bangumi));

                Assert.Contains("res_type=" + (int)DataType.Bangumi + "&", server.Body + "&");
            }
        }
    }
}
