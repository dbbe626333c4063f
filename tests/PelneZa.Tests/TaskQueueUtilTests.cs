using System;
using System.Threading.Tasks;
using PelneZa.Utils;
using Xunit;

namespace PelneZa.Tests
{
    public class TaskQueueUtilTests
    {
        [Fact]
        public async Task WorkIsRunUntilTheQueueIsDisposed()
        {
            var queue = new TaskQueueUtil();
            var runs = 0;
            await queue.Do(() => runs++);
            queue.Dispose();
            await queue.Do(() => runs++);
            Assert.Equal(1, runs);
        }

        [Fact]
        public async Task WorkAfterAFailingItemStillRuns()
        {
            var queue = new TaskQueueUtil();
            await Assert.ThrowsAsync<InvalidOperationException>(() => queue.Do(new Action(() => throw new InvalidOperationException())));

            var runs = 0;
            var next = queue.Do(() => runs++);
            await Task.WhenAny(next, Task.Delay(5000));
            Assert.Equal(1, runs);
        }

        [Fact]
        public async Task DisposedStackRunsNoMoreWork()
        {
            var stack = new TaskStackUtil();
            var runs = 0;
            stack.Dispose();
            await stack.Do(() => runs++);
            Assert.Equal(0, runs);
        }
    }

    public class TaskQueueTests
    {
        [Fact]
        public async Task ATaskStillRunningIsNotStartedAgain()
        {
            var queue = new TaskQueue();
            var first = new TaskCompletionSource<bool>();
            int firstRuns = 0, secondRuns = 0;
            queue.Do(() => { firstRuns++; return first.Task; });
            queue.Do(() => { secondRuns++; });
            first.SetResult(true);
            await Task.Delay(50);
            Assert.Equal(1, firstRuns);
            Assert.Equal(1, secondRuns);
        }

        [Fact]
        public async Task TasksAfterAFailingTaskStillRun()
        {
            var queue = new TaskQueue();
            var runs = 0;
            queue.Do("q", async () => { await Task.Yield(); throw new InvalidOperationException(); });
            queue.Do("q", () => { runs++; });
            for (int i = 0; i < 100 && runs == 0; i++)
                await Task.Delay(20);
            Assert.Equal(1, runs);
        }
    }
}
