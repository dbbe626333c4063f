using System.Linq;
using System.Threading.Tasks;
using FirstPage.Tests;
using OnlineManagement;
using PelneZa;
using PelneZa.Models;
using Xunit;

namespace OnlineManagement.Tests
{
    public class OnlineTabTests
    {
        static readonly FeedServer server = new FeedServer();

        static OnlineTabTests()
        {
            // The page addresses are built from ApiAddress.Main once, when PageUrl is first used.
            ApiAddress.Main = server.Address;
        }

        [Fact]
        public void ShellSectionTypeOpensItsTabWithTheFiltersOfThatType()
        {
            var main = new MainViewModel(new SearchResInfo(DataType.Texture));

            var tab = main.GetResVM(new SearchResInfo(DataType.Texture));

            Assert.True(tab.Item2);
            Assert.Equal(3, main.CurrentIndex);
            Assert.Same(tab.Item1, main.ImageVM);
            Assert.NotNull(tab.Item1.ColorVM);
            Assert.NotNull(tab.Item1.CostVM);
            Assert.Null(tab.Item1.StyleSearchVM);
            Assert.Null(tab.Item1.AtmosphereVM);
        }

        [Fact]
        public void ANewSearchClearsTheLightFiltersWithoutTouchingTheList()
        {
            var tab = new NewOnlineResViewModel(new SearchResInfo(DataType.Light));
            tab.SpaceVM.SpaceList = new System.Collections.ObjectModel.ObservableCollection<LightStyleResult> { new LightStyleResult { ID = 2, Name = "a", IsCheck = true } };
            tab.ImagePanelVm.SearchCondition.light_space = "2";

            tab.ModelSearchVM.ClearFilterInfo();

            Assert.False(tab.SpaceVM.SpaceList.Single().IsCheck);
            Assert.Equal("", tab.ImagePanelVm.SearchCondition.light_space);
            Assert.Equal("未获取", tab.SpaceVM.SpaceStr);
        }

        [Fact]
        public async Task ChoosingACategoryReloadsTheTabForThatCategory()
        {
            server.Reply = "{\"status\":1,\"data\":{\"page\":1,\"pageSize\":20,\"total\":1,\"list\":[{\"ll_id\":5}]}}";
            var tab = new NewOnlineResViewModel(new SearchResInfo(DataType.Model));

            tab.ClassVM.SelectItem2 = new ChildListItem { ClassId = 12, Name = "Chairs" };
            for (int i = 0; i < 250 && tab.ImagePanelVm.ResList.Count == 0; i++)
                await Task.Delay(20);

            Assert.Equal(5, tab.ImagePanelVm.ResList.Single().LLID);
            Assert.Contains("classId=12", server.Body);
            Assert.Equal("Chairs", tab.ResTitle);
        }

        [Fact]
        public async Task TheCategoryPopupListsAllAndTheFlatAnswersCategories()
        {
            server.Reply = "{\"success\":true,\"data\":[{\"key\":12,\"label\":\"Chairs\"},{\"key\":14,\"label\":\"Lamps\"}]}";
            var classVm = new ViewModels.ModelClassViewModel(DataType.Model);

            await classVm.InitData();

            Assert.Equal(new[] { "所有", "Chairs", "Lamps" }, classVm.ClassTree.Select(c => c.Name));
            Assert.Equal(new[] { 0, 12, 14 }, classVm.ClassTree.Select(c => c.ClassId));
        }

        [Fact]
        public async Task TickingACostOnTheModelTabSearchesWithThatCost()
        {
            server.Reply = "{\"status\":1,\"data\":{\"page\":1,\"pageSize\":20,\"total\":1,\"list\":[{\"ll_id\":7}]}}";
            var tab = new NewOnlineResViewModel(new SearchResInfo(DataType.Model));

            tab.CostVM.ShowPopup();
            Assert.Equal(new[] { 1, 2, 3, 0 }, tab.CostVM.Costs.Select(c => c.ID));
            tab.CostVM.Costs[2].IsCheck = true;
            tab.CostVM.SelectCost(tab.CostVM.Costs[2]);
            for (int i = 0; i < 250 && tab.ImagePanelVm.ResList.Count == 0; i++)
                await Task.Delay(20);

            Assert.Equal(7, tab.ImagePanelVm.ResList.Single().LLID);
            Assert.Equal("3,", tab.ImagePanelVm.SearchCondition.Cost);
            Assert.Equal("由外部提供", tab.CostVM.CostInfoStr);
            Assert.Contains("Cost=3", server.Body);
        }

        [Fact]
        public async Task ALightFilterWithNoAnswerOpensEmpty()
        {
            server.Reply = "{\"status\":0}";
            var tab = new NewOnlineResViewModel(new SearchResInfo(DataType.Light));
            var context = (Xunit.Sdk.AsyncTestSyncContext)System.Threading.SynchronizationContext.Current;

            // async void: what it throws (the null answer did) ends the client; xunit's context keeps it.
            tab.SpaceVM.ShowPopup();

            Assert.Null(await context.WaitForCompletionAsync());
            Assert.True(tab.SpaceVM.IsOpen);
            Assert.Null(tab.SpaceVM.SpaceList);
        }

        [Fact]
        public async Task APictureSearchsMatchesHandedToAnOpenTabAreWhatItShows()
        {
            var main = new MainViewModel(new SearchResInfo(DataType.Model));
            var tab = main.GetResVM(new SearchResInfo(DataType.Model)).Item1;
            server.Reply = "{\"status\":1,\"data\":{\"page\":1,\"pageSize\":20,\"total\":1,\"list\":[{\"ll_id\":9}]}}";
            var matches = new ResLstDto { list = new System.Collections.Generic.List<ResDto> { new ResDto { LLID = 21 }, new ResDto { LLID = 22 } } };

            // As the home page hands on the picture search's matches (OpenOnlineRes, IsSpecify).
            main.ActivateViewRefreshData(new SearchResInfo(DataType.Model, 0, "", matches));
            for (int i = 0; i < 250 && tab.ImagePanelVm.ResList.Count == 0; i++)
                await Task.Delay(20);

            Assert.Equal(new[] { 21, 22 }, tab.ImagePanelVm.ResList.Select(r => r.LLID));
        }

        [Fact]
        public async Task AHomePageSearchIntoAnOpenTabSearchesThatTab()
        {
            var main = new MainViewModel(new SearchResInfo(DataType.Material));
            var tab = main.GetResVM(new SearchResInfo(DataType.Material)).Item1;
            server.Reply = "{\"status\":1,\"data\":{\"page\":1,\"pageSize\":20,\"total\":1,\"list\":[{\"ll_id\":9}]}}";

            main.ActivateViewRefreshData(new SearchResInfo(DataType.Material, 0, "oak"));
            for (int i = 0; i < 250 && tab.ImagePanelVm.ResList.Count == 0; i++)
                await Task.Delay(20);

            Assert.Equal(9, tab.ImagePanelVm.ResList.Single().LLID);
            Assert.Equal("oak", tab.ModelSearchVM.StrSearch);
            Assert.Contains("oak", server.Body);
        }
    }
}
