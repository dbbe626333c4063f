using Caliburn.Micro;
using Panorama.Tests;
using PelneZa;
using SyviLix.ViewModels.Lottery;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class LotteryTests
    {
        [Fact]
        public void BalanceEqualToThePriceStillDrawsAndTakesTheReward()
        {
            using (var server = new BackstageServer("{\"status\":0,\"data\":{\"prize_id\":99,\"draw_num\":30,\"prize_ratio\":1.5,\"user_balance\":{\"user_lb\":0,\"zeng_dian\":0}}}"))
            {
                ApiAddress.Main = server.Address;
                if (GlobalInfo.Aggregator == null)
                    GlobalInfo.Aggregator = new EventAggregator();
                typeof(LotteryData).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic)
                    .SetValue(null, new LotteryData { Price = 10, Balance = new Balance { user_lb = 4, zeng_dian = 6 } });
                var vm = new JackpotViewModel();
                vm.OneMoreTime();
                Assert.Equal("/lottery/Activity/cresult", server.Path);
                Assert.Equal(30, vm.Reward);
                Assert.Equal(1.5, vm.Multiplicative);
            }
        }

        [Fact]
        public void RetryFromTheLostScreenTakesTheNewBalanceForAPrize()
        {
            using (var server = new BackstageServer("{\"status\":0,\"data\":{\"prize_id\":2,\"user_balance\":{\"user_lb\":7,\"zeng_dian\":0}}}"))
            {
                ApiAddress.Main = server.Address;
                if (GlobalInfo.Aggregator == null)
                    GlobalInfo.Aggregator = new EventAggregator();
                GlobalInfo.WindowManager = new NoWindows();
                var data = new LotteryData { Price = 10, Balance = new Balance { user_lb = 10 } };
                typeof(LotteryData).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, data);
                new LostViewModel().OneMoreTime();
                Assert.Equal(7, data.Balance.user_lb);
            }
        }

        class NoWindows : IWindowManager
        {
            public Task<bool?> ShowDialogAsync(object rootModel, object context = null, IDictionary<string, object> settings = null) => Task.FromResult<bool?>(null);
            public Task ShowWindowAsync(object rootModel, object context = null, IDictionary<string, object> settings = null) => Task.CompletedTask;
        }

        [Fact]
        public async Task RecordsAreTheUsersLogsOfTypeOne()
        {
            using (var server = new BackstageServer("{\"status\":0,\"data\":{\"total\":3,\"record\":[{\"log_id\":5,\"log_content\":\"x\",\"add_time\":1600000000}]}}"))
            {
                ApiAddress.Main = server.Address;
                var vm = new RecordsViewModel();
                typeof(RecordsViewModel).GetMethod("Loaded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
                for (int i = 0; i < 50 && vm.TotalPage == 0; i++)
                    await Task.Delay(100);
                Assert.StartsWith("/user/logs?type=1", server.Path);
                Assert.Equal(3, vm.TotalPage);
                Assert.Equal(5, Assert.Single(vm.RecordCollections).Id);
            }
        }
    }
}
