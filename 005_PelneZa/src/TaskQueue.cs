using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// <para>消息队列，用于执行详细的放在队列里的任务</para>
    /// <para>作用：用于 是否需要一次性执行所有任务？ 的情况</para>
    /// <para>任务均为异步任务。</para>
    /// </summary>
    public class TaskQueue : IDisposable
    {
        /// <summary>
        /// 获取一个默认的无命名的任务队列，来避免每次都new TaskQueue
        /// </summary>
        /// <value>一个默认的无命名的任务队列</value>
        public static TaskQueue DefaultTaskQueue;
        /// <summary>
        /// Keyed by task name. Each value holds Func&lt;Task&gt; or Action items, and an item of
        /// any other type is dequeued without running.
        /// </summary>
        private readonly Dictionary<string, Queue<object>> m_allTasks;
        
        private bool m_isDisposed;
        /// <summary>
        /// 返回TaskQueue是否已被释放
        /// </summary>
        /// <value>是否已释放</value>
        public bool IsDisposed { get => m_isDisposed; private set => m_isDisposed = value; }

        ///<inheritdoc cref="Do(string, Action)"/>
        private void DoByType(string taskName, object task)
        {
            if (IsDisposed)
                return;

            if (m_allTasks.TryGetValue(taskName, out var queue))
            {
                queue.Enqueue(task);
            }
            else
            {
                var _queue = new Queue<object>();
                _queue.Enqueue(task);
                m_allTasks.Add(taskName, _queue);
            }
            // Execute runs the whole named queue, including tasks added while it awaits an earlier
            // one, so it is started only for the first task.
            if (m_allTasks[taskName].Count == 1)
                Execute(taskName);
        }
        
        private void DoLastByType(string taskName, object task)
        {
            if (IsDisposed)
                return;

            if (m_allTasks.TryGetValue(taskName, out var queue))
            {
                queue.Enqueue(task);
            }
            else
            {
                var _queue = new Queue<object>();
                _queue.Enqueue(task);
                m_allTasks.Add(taskName, _queue);
            }
            // Starts only when this task is the sole entry. If an earlier task is still at the
            // head, a running loop will reach this one.
            if (m_allTasks[taskName].Count == 1)
                Execute(taskName);
        }
        
        /// <summary>
        /// 在默认的任务队列中添加一个异步任务，任务会依次顺序执行
        /// </summary>
        /// <param name="task">要加入任务队列的异步任务</param>
        public void Do(Func<Task> task)
        {
            // The empty string is simply the key shared by all unnamed tasks, so they run in one
            // sequence.
            Do("" , task);
        }
        ///<inheritdoc cref="Do(Func{Task})"/>
        public void Do(Action action)
        {
            Do("", action);
        }
        /// <summary>
        /// <para>将给定名称的新任务添加到任务队列中。</para>
        /// <para>如果队列内，所有名称相同的任务是可按顺序执行的，则先前在队列中等待执行的任务将被弃置。</para>
        /// <para>如果某个任务正在执行，它将照常完成。</para>
        /// <para>由此携带任务名称的方法可用于“所有任务依次执行，但当前正在执行的任务总是最新”的情况。</para>
        /// </summary>
        /// <param name="task">要加入任务队列的异步任务</param>
        /// <param name="taskName">任务标记字符串，可按顺序运行的，请使用相同的任务名称</param>
        public void Do(string taskName, Func<Task> task)
        {
            DoByType(taskName, task);
        }
        ///<inheritdoc cref="Do(string, Func{Task})"/>
        public void Do(string taskName, Action action)
        {
            DoByType(taskName, action);
        }
        
        /// <summary>
        /// <para>将给定名称的新任务添加到任务队列中。</para>
        /// <para>如果队列内，所有名称相同的任务是可按顺序执行的，如果前面有以此命名的任务正在执行，新添加的任务将会等待；否则该方法必须与其他方法配合，否则不会执行该任务。</para>
        /// <para>如果某个任务正在执行，它将照常完成。</para>
        /// </summary>
        /// <param name="task">要加入任务队列的异步任务</param>
        /// <param name="taskName">任务标记字符串，可按顺序运行的，请使用相同的任务名称</param>
        public void DoLast(string taskName, Func<Task> task)
        {
            DoLastByType(taskName, task);
        }

        /// <summary>
        /// async void returns nothing to the caller, so an exception thrown by a queued task never
        /// reaches the code that called Do; the loop drops it and goes on.
        /// </summary>
        private async void Execute(string taskName)
        {
            if (IsDisposed)
                return;
            var queue = m_allTasks[taskName];
            while (queue.Count > 0)
            {
                // Peek, not Dequeue: the running task stays at the head until it finishes. A queue
                // with entries therefore means work is in progress, which DoLast relies on.
                var task = queue.Peek();
                // A task that throws is dropped like one that finished, so the tasks behind it still run.
                try
                {
                    if (task is Func<Task> method)
                        await method();
                    else if (task is Action action)
                        action();
                }
                catch (Exception)
                {
                }
                queue.Dequeue();
            }
            // Removing the emptied queue lets the next task with this name create a fresh queue
            // and start a new loop.
            if(m_allTasks.ContainsKey(taskName))
                m_allTasks.Remove(taskName);
        }
        private async void ExecuteLast(string taskName)
        {
            if (IsDisposed)
                return;
            var queue = m_allTasks[taskName];
            while (queue.Count > 0)
            {
                var task = queue.Dequeue();
                // A task that throws is dropped, so the tasks behind it still run.
                try
                {
                    if (task is Func<Task> method)
                        await method();
                    else if (task is Action action)
                        action();
                }
                catch (Exception)
                {
                }
            }
            if(m_allTasks.ContainsKey(taskName))
                m_allTasks.Remove(taskName);
        }
        /// <summary>
        /// 释放任务队列，释放后任务队列将不可用。
        /// </summary>
        public void Dispose()
        {
            if (m_isDisposed)
                return;
            m_isDisposed = true;
            // Pending tasks are dropped. A loop that is already running only checks IsDisposed
            // when it starts.
            m_allTasks.Clear();
        }
        ///<inheritdoc/>
        public TaskQueue()
        {
            m_allTasks = new Dictionary<string, Queue<object>>();
        }

        static TaskQueue()
        {
            // Created once per process, so every caller of DefaultTaskQueue shares one set of
            // named queues.
            DefaultTaskQueue = new TaskQueue();
        }
    }
}
