using Panorama.Tests;
using Caliburn.Micro;
using DotNetBrowser.Browser;
using PelneZa;
using SyviLix.Implements;
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class MarketingServiceTests
    {
        /// <summary>
        /// Records the page the browser service is asked to open.
        /// </summary>
        sealed class OpenedPages : IBrowserService
        {
            public readonly TaskCompletionSource<string> Opened = new TaskCompletionSource<string>();

            public void Open(string url, object script = null) => Opened.TrySetResult(url);

            public void OpenWithSignin(string url, object script = null) => Open(url, script);

            public void OpenWithPopup(IBrowser browser) { }

            public Task<bool> OpenWithDialog(string title, string url, double width, double height, object script = null) => Task.FromResult(false);

            public void OpenWhitSystemBrowser(string url, bool cycle = false) { }
        }

        [Fact]
        public async Task CampaignDownloadsItsVideoWritesItsDataAndOpensTheActivityPage()
        {
            using (var server = new BackstageServer("movie"))
            {
                var pages = new OpenedPages();
                IoC.GetInstance = (type, key) => type == typeof(IBrowserService) ? pages : null;
                var video = new CampaignElement { Type = ElementType.Video, VideoUrl = server.Address + "/spring.m4v" };
                var activity = new Activity { Id = 7, Title = "spring" };
                activity.Campaigns.Add(new Campaign { Pages = { new CampaignPage { Elements = { video } } } });

                new MarketingService().DoCampaign(activity, "工具箱");

                Assert.Same(pages.Opened.Task, await Task.WhenAny(pages.Opened.Task, Task.Delay(10000)));
                Assert.Equal(new Uri(Path.Combine(AppConfig.TempActivityPath, "index.html")).AbsoluteUri, pages.Opened.Task.Result);
                Assert.Equal("/spring.m4v", server.Path);
                Assert.Equal("movie", File.ReadAllText(Path.Combine(AppConfig.TempNoWebRootPath, "campaign_movie.m4v")));
                Assert.Equal("window.ACTIVITY_DATA = " + activity.ToJson(), File.ReadAllText(Path.Combine(AppConfig.TempActivityPath, "index.js")));
            }
        }
    }
}
