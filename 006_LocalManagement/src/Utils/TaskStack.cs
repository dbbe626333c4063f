/*
 * Runs scheduled delegates one at a time and keeps only the newest pending one. Each Schedule call
 * pushes its delegate and starts a worker loop. The loop pops the top item, discards older ones,
 * and runs it while holding a semaphore shared by all instances. Because the loop is async void,
 * Schedule can complete before its work does.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace LocalManagement.Utils
{
    public class TaskStack : IDisposable
    {
        private readonly ConcurrentStack<object> stack;

        /// <summary>
        /// Static, so one item runs at a time across every instance, not per instance.
        /// </summary>
        private static readonly SemaphoreSlim gate;

        private bool bIsDisposed;

        private async Task Enqueue(object task)
        {
            if (this.IsDisposed)
            {
                return;
            }

            await gate.WaitAsync();

            this.stack.Push(task);

            gate.Release();

            this.RunWorkerLoop();
        }

        private async void RunWorkerLoop()
        {
            while (!this.IsDisposed)
            {
                await gate.WaitAsync();

                if (!this.stack.TryPop(out var e))
                {
                    gate.Release();
                    break;
                }

                // Discards older pending items. For example, if A, B and C are pushed before a
                // loop pops, only C runs.
                this.stack.Clear();

                try
                {
                    if (e is Func<Task> f)
                    {
                        await f();
                        continue;
                    }

                    if (e is Action g)
                    {
                        g();
                        continue;
                    }
                }
                finally
                {
                    // The gate is held while the work runs, so Enqueue's push waits until the
                    // current item finishes.
                    gate.Release();
                }
            }
        }

        public async Task Schedule(Func<Task> task)
        {
            await this.Enqueue(task);
        }

        public async Task Schedule(Action action)
        {
            await this.Enqueue(action);
        }

        public bool IsDisposed
        {
            get => this.bIsDisposed;

            private set
            {
                this.bIsDisposed = value;
            }
        }

        /// <summary>
        /// Loops stop after their current item, and pending items are dropped.
        /// </summary>
        public void Dispose()
        {
            this.IsDisposed = true;

            this.stack.Clear();
        }

        public TaskStack()
        {
            this.stack = new ConcurrentStack<object>();
        }

        static TaskStack()
        {
            gate = new SemaphoreSlim(1, 1);
        }
    }
}
