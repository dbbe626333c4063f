using Xunit;

namespace PelneZa.Tests
{
    public class LykApiTests
    {
        [Fact]
        public void HomePageAndGeneralApisFollowTheSoftwareMode()
        {
            GlobalInfo.SetSoftwareMode(isEnterprise: true);
            try
            {
                Assert.IsType<EnterpreisePageApi>(LykApi.GetHomePageApi());
                Assert.IsType<PelneZa.Implements.Api.GeneralApi.EnterpriseGeneral>(LykApi.GetGeneralApi());
            }
            finally
            {
                GlobalInfo.SetSoftwareMode();
            }
            Assert.IsType<PersonPageApi>(LykApi.GetHomePageApi());
        }
    }
}
