using Caliburn.Micro;
using Panorama.Tests;
using PelneZa;
using SyviLix.ViewModels.Message;
using SyviLix.ViewModels.MessageController;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    public class MessageTests
    {
        // The coupons view asks for the first page of its state's coupons when its view loads and
        // maps each one to a card.
        [Fact]
        public async Task CouponsAreRequestedByStateAndBecomeCards()
        {
            using (var server = new BackstageServer("{\"hasErr\":false,\"msg\":{\"walletPagination\":{\"list\":[{\"id\":5,\"amount\":100.6,\"kind\":2,\"value\":85,\"source\":1,\"molds\":\"会员\",\"status\":0,\"deadline\":\"2026-03-05T00:00:00\",\"scenariosList\":[{\"name\":\"不限/全部\"}]}]}}}"))
            {
                ApiAddress.Main = server.Address;
                var vm = new CouponsViewModel { CurrentState = CouponsListState.Used };
                typeof(CouponsViewModel).GetMethod("OnViewLoaded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, new object[] { null });
                for (int i = 0; i < 50 && vm.Indeterminate; i++)
                    await Task.Delay(100);
                Assert.Equal("/api/v1/user/coupons/2?page=0", server.Path);
                var card = Assert.Single(vm.Coupons);
                Assert.Equal(5, card.Id);
                Assert.Equal(8, card.Price);
                Assert.Equal(3, card.LastDay);
                Assert.Equal("会员优惠券", card.SourceDescription);
                Assert.Equal("订单金额到 100 元 折8.5折", card.ScenarioDescription);
                Assert.True(card.Valid && card.SortAnomaly && !card.IsSelected);
            }
        }

        // A published synopsis replaces the card of its type; one for a type not listed is dropped.
        [Fact]
        public async Task SynopsisMessageReplacesOnlyAListedCard()
        {
            GlobalInfo.Aggregator = new EventAggregator();
            var vm = new MessageViewModel();
            var cards = ICache.Instance.SynopsisCard;
            cards.Clear();
            cards.Add(new SynopsisViewModel { Type = SynopsisTypes.Coupons });
            int resets = 0;
            cards.CollectionChanged += (s, e) => resets++;

            var model = new SynopsisViewModel { Type = SynopsisTypes.Coupons, Remind = "3" };
            await vm.HandleAsync(new SynopsisModel { Type = SynopsisTypes.Coupons, Model = model }, default);
            await vm.HandleAsync(new SynopsisModel { Type = SynopsisTypes.MyDynamics, Model = new SynopsisViewModel() }, default);

            Assert.Same(model, Assert.Single(cards));
            Assert.Equal(1, resets);
        }
    }
}
