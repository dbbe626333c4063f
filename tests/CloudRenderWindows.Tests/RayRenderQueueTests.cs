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

        [Fact]
        public void DownloadLineGivesSpeedAndProgressInTheirSlots()
        {
            string speed = null, progress = null;
            RayFilesTransmit.sendMsg2 = (status, taskId, s, p) => { speed = s; progress = p; };
            try
            {
                new RayFilesTransmit(5209, "d", 1, 2, 3, 4).RunExe("-c \"echo 'a Down 42.5 % Speed:1.2M/s' >&2\"", "/bin/sh");
            }
            finally { RayFilesTransmit.sendMsg2 = null; }

            Assert.Equal("1.2M", speed);
            Assert.Equal("42.5", progress);
        }
    }
}
