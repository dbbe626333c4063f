/*
 * Runs submitted async or sync work one item at a time, keeping at most one pending item and not
 * running work offered while one is queued or running. The static semaphore serializes enqueueing
 * and execution across every instance, and Do returns once the item is queued, not when it
 * finishes.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace LocalManagement.Utils {

    public class TaskQueueUtil : IDisposable {

        private readonly ConcurrentQueue<Object> m_TaskQueue = new ConcurrentQueue<Object>();

        /// <summary>
        /// Static, so all instances share this one gate.
        /// </summary>
        private static readonly SemaphoreSlim m_SemaphoreSlim = new SemaphoreSlim(1, 1);

        public bool IsDisposed { get; private set; } = false;

        public async Task Do (Func<Task> task) {
            await Enqueue(task);
        }

        public async Task Do (Action action) {
            await Enqueue(action);
        }

        private async Task Enqueue (Object taskObj) {
            if (IsDisposed) {
                return;
            }
            // Example: two quick Do calls; the second finds the first still queued and returns
            // without running it.
            if (!m_TaskQueue.IsEmpty) {
                return;
            }
            await m_SemaphoreSlim.WaitAsync();
            // Rechecked under the semaphore because another caller may have enqueued after the
            // unlocked check.
            if (m_TaskQueue.IsEmpty) {
                m_TaskQueue.Enqueue(taskObj);
            }
            m_SemaphoreSlim.Release();
            TryDequeue();
        }

        /// <summary>
        /// Not awaited by Enqueue; the Clear in finally empties the queue even if the work throws,
        /// so later items are accepted.
        /// </summary>
        private async void TryDequeue () {
            await m_SemaphoreSlim.WaitAsync();
            try {
                if (m_TaskQueue.TryPeek(out Object data)) {
                    if (data is Func<Task>) {
                        var task = data as Func<Task>;
                        await task();
                    } else if (data is Action) {
                        var action = data as Action;
                        action();
                    }
                }
            } finally {
                m_TaskQueue.Clear();
                m_SemaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Later Do calls return without queueing; work already running continues.
        /// </summary>
        public void Dispose () {
            IsDisposed = true;
            m_TaskQueue.Clear();
        }

    }

}
