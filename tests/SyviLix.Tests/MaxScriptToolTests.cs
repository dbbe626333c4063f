using Panorama.Tests;
using PelneZa;
using SyviLix.Models.MaxScriptTool;
using SyviLix.ViewModels.MaxScriptTool;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class MaxScriptToolTests
    {
        static MaxScriptToolMsg Script() => new MaxScriptToolMsg
        {
            Id = 42,
            MaxscriptName = "Scatter",
            Price = 100,
            NozzlePrice = 80,
            PayTypeApiMsg = { new MaxScriptPayTypeApiInfo { IsStaging = true, StagingPrice = 90 }, new MaxScriptPayTypeApiInfo { IsStaging = true, StagingPrice = 60 } }
        };

        [Fact]
        public async Task PurchaseSendsTheScriptAndPayTypeToTheServer()
        {
            using (var server = new BackstageServer("{\"status\":1}"))
            {
                ApiAddress.Main = server.Address;
                GlobalInfo.SigninData = null;
                var vm = new BuyScriptViewModel(Script());

                // Determine's purchase call; Determine itself also shows a WPF message box.
                var result = await (Task<WebResult>)typeof(BuyScriptViewModel).GetMethod("GotoBuyPay", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(vm, new object[] { new MaxScriptPayTypeApiInfo { IsStaging = true } });

                Assert.Equal("/MaxscriptsToolApi/BuildAllPriceApi", server.Path);
                Assert.Equal("id=42&is_staging=1", server.Body);
                Assert.True(result.IsOk);
                Assert.Equal(100, vm.Price);
            }
        }

        [Fact]
        public void SupremeVipPaysTheMemberPriceAndSeesTheCheapestStaging()
        {
            GlobalInfo.SigninData = new SigninData { is_super_vip = 1 };
            try
            {
                var vm = new BuyScriptViewModel(Script());

                Assert.True(vm.IsVip);
                Assert.Equal(80, vm.Price);
                Assert.Equal(60, vm.CheapPrice);
            }
            finally
            {
                GlobalInfo.SigninData = null;
            }
        }

        [Fact]
        public void NonMemberCanPickAPayTypeAndSeesTheCheapestStaging()
        {
            GlobalInfo.SigninData = null;
            var vm = new BuyScriptViewModel(Script());

            Assert.Equal(2, vm.PayTypeItems.Count);
            Assert.Equal(60, vm.CheapPrice);
        }
    }
}
