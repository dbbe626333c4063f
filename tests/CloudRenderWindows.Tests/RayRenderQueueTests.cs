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

        [Fact]
        public void TransferToolRunReturnsItsExitCode()
        {
            var transmit = new RayFilesTransmit(5208, "d", 1, 2, 3, 4);

            Assert.Equal(0, transmit.RunExe("", "/bin/true"));
            Assert.Equal(1, transmit.RunExe("", "/bin/false"));
        }
    }
}
