using System.Linq;
using CloudRenderWindows.Transfer;
using PelneZa.Business.Render;
using Xunit;

namespace CloudRenderWindows.Tests
{
    public class RayRenderQueueTests
    {
        [Fact]
        public void FinishedTaskIsQueuedForDownloadOnce()
        {
            RayRender.AddDownload(new RenderDownloadInfo { TaskId = 5207, SceneName = "a" });
            RayRender.AddDownload(new RenderDownloadInfo { TaskId = 5207, SceneName = "a" });

            Assert.Equal(1, RayRender.downloadQueue.Count(o => o.TaskId == 5207));
        }
    }
}
