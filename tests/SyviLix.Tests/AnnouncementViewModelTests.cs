using Panorama.Tests;
using PelneZa;
using SyviLix.ViewModels;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    public class AnnouncementViewModelTests
    {
        // LoadAnnouncement is what the view's Loaded runs; it is async void, so wait for its result.
        static async Task<AnnouncementViewModel> Load(BackstageServer server)
        {
            ApiAddress.Main = server.Address;
            var vm = new AnnouncementViewModel();
            typeof(AnnouncementViewModel).GetMethod("LoadAnnouncement", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
            for (int i = 0; i < 50 && vm.Announcement == null && server.Path == null; i++)
                await Task.Delay(100);
            await Task.Delay(200);
            return vm;
        }

        [Fact]
        public async Task AnnouncementIsTheTopTextAd()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":{\"ad_id\":7,\"ad_link\":\"http://127.0.0.1/a\",\"link_type\":1,\"activity_id\":9}}"))
            {
                var vm = await Load(server);
                Assert.Equal("/Ad/Text/Top", server.Path);
                Assert.Equal(1, vm.Announcement.LinkType);
                Assert.Equal(9, vm.Announcement.ActivityId);
            }
        }

        [Fact]
        public async Task UnsuccessfulReplyLeavesNoAnnouncement()
        {
            using (var server = new BackstageServer("{\"status\":0,\"msg\":\"none\",\"data\":{\"ad_id\":7}}"))
            {
                var vm = await Load(server);
                Assert.Equal("/Ad/Text/Top", server.Path);
                Assert.Null(vm.Announcement);
            }
        }
    }
}
