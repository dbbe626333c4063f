// Stand-in for Dasync.Collections (AsyncEnumerator package, not served): ParallelForEachAsync over an
// IEnumerable, running the body for each item with at most maxDegreeOfParallelism bodies at once.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dasync.Collections
{
    public static class ParallelForEachExtensions
    {
        public static async Task ParallelForEachAsync<T>(this IEnumerable<T> collection, Func<T, long, Task> asyncItemAction,
            int maxDegreeOfParallelism, CancellationToken cancellationToken)
        {
            int max = maxDegreeOfParallelism > 0 ? maxDegreeOfParallelism : Environment.ProcessorCount;
            using (var gate = new SemaphoreSlim(max))
            {
                var running = new List<Task>();
                long index = 0;
                foreach (T item in collection)
                {
                    await gate.WaitAsync(cancellationToken).ConfigureAwait(false);
                    long i = index++;
                    running.Add(Task.Run(async () =>
                    {
                        try { await asyncItemAction(item, i).ConfigureAwait(false); }
                        finally { gate.Release(); }
                    }));
                }
                await Task.WhenAll(running).ConfigureAwait(false);
            }
        }
    }
}
