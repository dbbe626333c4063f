using Caliburn.Micro;
using System;
using System.Collections.Generic;

namespace PelneZa
{
    /// <summary>
    /// 常用的集合与服务辅助
    /// </summary>
    public static partial class CoreUtil
    {
        public static void ForEachEx<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null)
                return;
            foreach (var item in items)
                action(item);
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
                return;
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// 清空目录中的文件和子目录（目录本身保留）
        /// </summary>
        public static void ClearDir(string dir)
        {
            if (!System.IO.Directory.Exists(dir))
                return;
            foreach (var file in System.IO.Directory.GetFiles(dir))
                System.IO.File.Delete(file);
            foreach (var sub in System.IO.Directory.GetDirectories(dir))
                System.IO.Directory.Delete(sub, true);
        }

        /// <summary>
        /// 运行 action，异常记入日志；isThrow 时再抛出
        /// </summary>
        public static void TryRun(Action action, bool isThrow = false)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error(e);
                if (isThrow)
                    throw;
            }
        }

        /// <summary>
        /// 运行 action，异常记入日志而不抛出
        /// </summary>
        public static void SafeRun(Action action) => TryRun(action, false);

        /// <summary>
        /// 在界面线程运行 action；isAsync 时不等待其完成
        /// </summary>
        public static void InvokeOnUiThread(Action action, bool isAsync = false)
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else if (isAsync)
                dispatcher.BeginInvoke(action);
            else
                dispatcher.Invoke(action);
        }

        /// <summary>
        /// 从容器取服务
        /// </summary>
        public static T GetService<T>() => IoC.Get<T>();
    }
}
