using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Utils
{
    /// <summary>
    /// 限制并发数的任务调度器：最多 threadCount 个任务同时运行
    /// </summary>
    public class TaskSchedulerEx : TaskScheduler
    {
        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();
        private readonly int _threadCount;
        private int _running;
        private readonly TaskFactory _factory;

        /// <param name="threadCount">同时运行的任务数</param>
        /// <param name="maxThreadCount">任务数上限（记录用）</param>
        public TaskSchedulerEx(int threadCount, int maxThreadCount)
        {
            _threadCount = Math.Max(1, threadCount);
            MaxThreadCount = maxThreadCount;
            _factory = new TaskFactory(this);
        }

        public int MaxThreadCount { get; }

        public override int MaximumConcurrencyLevel => _threadCount;

        public Task Run(Action action) => _factory.StartNew(action);

        public Task<T> Run<T>(Func<T> func) => _factory.StartNew(func);

        public Task StartNew(Action action) => _factory.StartNew(action);

        public Task Execute(Action action) => _factory.StartNew(action);

        public void Post(Action action) => _factory.StartNew(action);

        protected override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);
                if (_running >= _threadCount)
                    return;
                _running++;
            }
            ThreadPool.UnsafeQueueUserWorkItem(_ => Work(), null);
        }

        private void Work()
        {
            while (true)
            {
                Task item;
                lock (_tasks)
                {
                    if (_tasks.Count == 0)
                    {
                        _running--;
                        return;
                    }
                    item = _tasks.First.Value;
                    _tasks.RemoveFirst();
                }
                TryExecuteTask(item);
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_tasks)
                return _tasks.ToArray();
        }
    }
}
