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

        /// <summary>
        /// A synchronization context whose thread is busy (as the UI thread blocked in the call): posted work never runs.
        /// </summary>
        private sealed class BlockedContext : System.Threading.SynchronizationContext
        {
            public override void Post(System.Threading.SendOrPostCallback d, object state) { }
        }

        [Fact]
        public void TheLocalDatabaseIsMadeWhenItsFirstCallerIsOnTheUIThread()
        {
            GlobalInfo.ProgramStartupInfo = new PelneZa.Models.ProgramStartupInfo { CacheBasePath = System.IO.Path.GetTempPath() };
            typeof(SqlliteDB).GetField("Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            SqlliteDB db = null;
            var uiThread = new System.Threading.Thread(() =>
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new BlockedContext());
                db = LykApi.GetSqlLiteDBApi();
            }) { IsBackground = true };
            uiThread.Start();

            Assert.True(uiThread.Join(System.TimeSpan.FromSeconds(30)), "the first call did not return");
            Assert.NotNull(db);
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
