using System;
using System.Threading.Tasks;

namespace PelneZa.Utils
{

    

    /// <summary>
    /// 任务队列 同一时间只执行一个task
    /// </summary>
    public class TaskQueueUtil : IDisposable
    {
        /// <summary>
        /// 队列
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentQueue<object> _taskQueue = new System.Collections.Concurrent.ConcurrentQueue<object>();

        /// <summary>
        /// 锁
        /// </summary>
        private static readonly System.Threading.SemaphoreSlim TaskLocker = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// 是否销毁
        /// </summary>
        private bool _isDispose;

        private readonly object _gate = new object();

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public async Task Do(Func<Task> task)
        {
            await this.ProcessTask(task);
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public async Task Do(Action action)
        {
            await this.ProcessTask(action);
        }

        /// <summary>
        /// 是否已销毁
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            this.IsDisposed = true;
        }

        /// <summary>
        /// 异步执行
        /// </summary>
        /// <param name="taskObj"></param>
        /// <returns></returns>
        private async Task ProcessTask(object taskObj)
        {
            if (IsDisposed) return;
            lock (_gate)
            {
                _taskQueue.Enqueue(taskObj);

                // Only the caller whose item made the queue non-empty drains it. Later callers return
                // at once, and their work runs on that caller's loop, so their Do may finish before
                // their work has run.
                if (_taskQueue.Count > 1) return;
            }

            // The semaphore is static, so one drain runs at a time across all instances of this
            // class. The wait has no time limit, so a queued item always gets its drain.
            var acquired = await TaskLocker.WaitAsync(System.Threading.Timeout.InfiniteTimeSpan);

            if (!acquired) return;

            Exception error = null;
            while (_taskQueue.Count > 0)
            {

                // The item is peeked and only dequeued after it runs. This keeps Count above zero
                // during the run, so new callers stop at the Count check above instead of starting
                // a second drain.
                var task = _taskQueue.TryPeek(out var peeked) ? peeked : null;

                if (task == null) break;


                try
                {
                    if (task is Func<Task> taskFunc)
                    {
                        await taskFunc();
                    }
                    else if (task is Action act)
                    {
                        // This runs synchronously on the draining caller's thread.
                        act();//可能返回APP主线程消息
                    }
                }
                catch (Exception ex)
                {
                    if (error == null) error = ex;
                }



                _taskQueue.TryDequeue(out var finished);
            }
            TaskLocker.Release();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return;
        }
    }

    public class TaskStackUtil: IDisposable
    {
        /// <summary>
        /// 队列
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentStack<object> _taskStack = new System.Collections.Concurrent.ConcurrentStack<object>();

        /// <summary>
        /// 锁
        /// </summary>
        private static readonly System.Threading.SemaphoreSlim TaskLocker = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// 是否销毁
        /// </summary>
        private bool _isDisposed;

        private readonly object _gate = new object();

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public async Task Do(Func<Task> task)
        {
            await this.ProcessTask(task);
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public async Task Do(Action action)
        {
            await this.ProcessTask(action);
        }

        /// <summary>
        /// 是否已销毁
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            this.IsDisposed = true;
        }

        /// <summary>
        /// 异步执行
        /// </summary>
        /// <param name="taskObj"></param>
        /// <returns></returns>
        private async Task ProcessTask(object taskObj)
        {
            if (IsDisposed) return;
            lock (_gate)
            {
                _taskStack.Push(taskObj);

                // Same rule as the queue: only the caller that pushed onto an empty stack drains it.
                if (_taskStack.Count > 1) return;
            }

            // The static semaphore is shared by every instance of this class, with no time limit
            // on the wait.
            await TaskLocker.WaitAsync(System.Threading.Timeout.InfiniteTimeSpan);//加太长等待时间一定要注意 view层线程安全 上个任务未完成会占用线程 new Dialog之类应在Dispatcher中使用

            Exception error = null;
            while (_taskStack.Count > 0)
            {

                // Popping the top gives the newest pushed item, so newer work runs before older
                // work still waiting.
                var task = _taskStack.TryPop(out var popped) ? popped : null;

                if (task == null) break;


                try
                {
                    if (task is Func<Task> taskFunc)
                    {
                        await taskFunc();
                    }
                    else if (task is Action act)
                    {
                        act();//可能返回APP主线程消息
                    }
                }
                catch (Exception ex)
                {
                    if (error == null) error = ex;
                }



            }
            TaskLocker.Release();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return;
        }
    }
}
