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

        [Fact]
        public async System.Threading.Tasks.Task TheLocalResourceDatabaseIsOpenedOnFirstUseAndKeepsRecords()
        {
            GlobalInfo.ProgramStartupInfo = new PelneZa.Models.ProgramStartupInfo { CacheBasePath = System.IO.Path.GetTempPath() };
            var db = LykApi.GetSqlLiteDBApi();
            Assert.Same(db, LykApi.GetSqlLiteDBApi());
            var name = "res-" + System.Guid.NewGuid().ToString("N");
            await db.AddRess(new System.Collections.Generic.List<PelneZa.Models.DataBase.LLRes> { new PelneZa.Models.DataBase.LLRes { ResName = name } });
            Assert.Contains(await db.GetRes(0), r => r.ResName == name);
        }
    }
}
