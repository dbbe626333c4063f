using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CloudRenderWindows.DB;
using CloudRenderWindows.ViewModels;
using PelneZa;
using PelneZa.Models.DataBase;
using Xunit;

namespace CloudRenderWindows.Tests
{
    public class RenderSqlLiteDBTests
    {
        static RenderSqlLiteDBTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "crw-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppHelper.EnvironmentPath = dir;
        }

        [Fact]
        public async Task DownloadedTaskIsStoredOnceAndReadBack()
        {
            await RenderSqlLiteDB.AddRenderTask(new LLRender { TaskId = 4101, TaskSavePath = @"D:\out\4101" });
            await RenderSqlLiteDB.AddRenderTask(new LLRender { TaskId = 4101, TaskSavePath = @"D:\out\other" });

            await RenderSettingInfo.GetRenders();

            var stored = RenderSettingInfo.Renders.Where(r => r.TaskId == 4101).ToList();
            Assert.Single(stored);
            Assert.Equal(@"D:\out\4101", stored[0].TaskSavePath);
        }
    }
}
