using System;
using System.Threading;
using System.Threading.Tasks;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
using PelneZa;
using PelneZa.ViewModels.UserViewModels;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class V2ListJobTests
    {
        [Fact]
        public async Task RefusedOftenUseToggleLeavesTheItemAsTheServerHasIt()
        {
            using (var server = new LoopbackServer("{\"status\":0,\"msg\":\"refused\"}"))
            {
                ApiAddress.Main = server.Url;
                GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };
                var thing = new ThingInfo { ResApiInfo = new ResApiInfo { ll_id = 42, is_common_use = true }, IsOftenUse = false };

                await new ListBaseViewModel().SettingOftenUseToRes(thing, false);

                // The toggle asked the server to clear the flag; the refusal leaves it as stored.
                var request = Assert.Single(server.Requests);
                Assert.EndsWith("/Stores/Count/OftenUse", request.Path);
                Assert.Contains("42", request.Body);
                Assert.True(thing.IsOftenUse);
                Assert.True(thing.ResApiInfo.is_common_use);
            }
        }

        [Fact]
        public async Task AFailedPageJobDoesNotBlockTheNextOne()
        {
            var queue = new TaskQueueUtil();
            // The queue runs its job in an async void method, so the job's error goes to the
            // caller's context; this one drops it.
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new DropErrorsContext());
            var failed = queue.Do(new Action(() => throw new InvalidOperationException("page failed")));
            SynchronizationContext.SetSynchronizationContext(previous);
            await failed;

            var runs = 0;
            await queue.Do(new Action(() => runs++));

            Assert.Equal(1, runs);
        }

        private sealed class DropErrorsContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                try { d(state); } catch (InvalidOperationException) { }
            }
        }

        [Fact]
        public void DeletingABlankTagRowNotYetSavedTakesItOffTheList()
        {
            var tip = GlobalInfo.Tip;
            var previous = SynchronizationContext.Current;
            GlobalInfo.Tip = new ConfirmingTip();
            GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };
            var vm = new TagViewModel(DataType.MAX, null);
            var saved = new TagNode(DataType.MAX, 7, "wood");
            vm.Items.Add(saved);
            vm.AddTag(saved);
            try
            {
                // DeleteTag is async void: an error it raises goes to this context, which drops it.
                SynchronizationContext.SetSynchronizationContext(new DropErrorsContext());
                vm.DeleteTag(vm.Items[1]);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                GlobalInfo.Tip = tip;
            }

            Assert.Same(saved, Assert.Single(vm.Items));
        }

        private sealed class ConfirmingTip : IMgTip
        {
            public bool ShowDialog(string message, string title = "提示", string determineText = "确定", string cancelText = "取消", object owner = null) => true;
            public void ShowBottomLeftTip(string message) { }
            public void ShowCenterTip(string message, object owner = null) { }
            public void ShowCenterTopTip(string message) { }
            public void ShowProgressBar(bool isShow) { }
            public void AddReplaceMsg(string key, string value) { }
            public Task<bool> EnsureLogin() => Task.FromResult(true);
            public void Dispose() { }
        }
    }
}
