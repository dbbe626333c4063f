using CloudRenderWindows.ViewModels;
using Newtonsoft.Json.Linq;
using PelneZa;
using PelneZa.ViewModels.UserViewModels;
using Xunit;

namespace CloudRenderWindows.Tests
{
    // SearchData itself cannot run under Mono (its state machine holds WPF's Dispatcher.Yield
    // awaiter), so this reads the parameters it sends.
    public class Render3xListRequestTests
    {
        [Fact]
        public void PersonalUserAsksForOwnTasksWithNoCompany()
        {
            GlobalInfo.UserInfo = new UserViewModel { userId = "42" };
            GlobalInfo.CompanyInfo = null;

            var param = JObject.FromObject(Render3xViewModel.Instance.SearchParam());

            Assert.Equal("42", (string)param["searchUserId"]);
            Assert.Equal("", (string)param["companyId"]);
        }
    }
}
