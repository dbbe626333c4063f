using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ObreDor;
using SoldaLix.Enums;
using SoldaLix.Utils;
using Xunit;

namespace SoldaLix.Tests
{
    public class MaxUtilTests : IDisposable
    {
        private readonly string scriptDir;

        public MaxUtilTests()
        {
            // This run's own id, so a run beside it has its own script folder and answers (the result file stays shared).
            var id = System.Diagnostics.Process.GetCurrentProcess().Id;
            GlobalInfo.MaxVersion = MaxVersion.Max2020;
            GlobalInfo.MaxIntPtr = new IntPtr(id);
            GlobalInfo.CurProcessId = id.ToString();
            scriptDir = Path.Combine(GlobalInfo.DataPath, "Script", id.ToString());
        }

        public void Dispose()
        {
            if (Directory.Exists(scriptDir))
                Directory.Delete(scriptDir, true);
        }

        /// <summary>
        /// Stand-in for 3ds Max: takes the one-line .bat left in its Script folder, and after a
        /// moment answers as the Max-side tools do, through ObreDor's SendResult.
        /// </summary>
        private Task<string> AnswerAsMax(Func<string, string> answer)
        {
            return Task.Run(async () =>
            {
                for (var i = 0; i < 100; i++)
                {
                    var bat = Directory.Exists(scriptDir) ? Directory.GetFiles(scriptDir, "*.bat").FirstOrDefault() : null;
                    if (bat != null)
                    {
                        var line = File.ReadAllLines(bat, Encoding.GetEncoding("GB2312")).Single();
                        File.Delete(bat);
                        await Task.Delay(700);
                        new WindowFunction().SendResult(answer(line.Split(' ')[1]));
                        return line;
                    }
                    await Task.Delay(100);
                }
                return null;
            });
        }

        [Fact]
        public async Task IsVrScenesAsksMaxByBatFileAndReadsItsAnswer()
        {
            GlobalInfo.WaitMaxShortTime = TimeSpan.FromSeconds(10);
            var max = AnswerAsMax(pid => pid + "#1");
            Assert.True(await MaxUtil.IsVrScenes());
            Assert.Equal($"IsVrScenes.exe {GlobalInfo.CurProcessId} -stdout:outlog.txt", await max);
        }

        [Fact]
        public async Task AnswerForAnotherExportToolIsNotTaken()
        {
            GlobalInfo.WaitMaxShortTime = TimeSpan.FromSeconds(2);
            var max = AnswerAsMax(pid => "9999#1");
            Assert.False(await MaxUtil.IsVrScenes());
            await max;
        }

        [Fact]
        public async Task WaitFileExistWaitsSecondsForTheRenderedImage()
        {
            var image = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            var render = Task.Run(async () => { await Task.Delay(1500); File.WriteAllText(image, "png"); });
            Assert.True(await MaxUtil.WaitFileExist(image, GlobalInfo.WaitMaxLongTime));
            await render;
            File.Delete(image);
        }

        [Fact]
        public void MaxVersionIsReadFromTheWindowTitle()
        {
            Assert.Equal(MaxVersion.Max2016, MaxUtil.GetMaxVersionByTitle("Autodesk 3ds Max 2016 - Untitled"));
        }
    }
}
