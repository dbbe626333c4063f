/*
 * Wraps one named delegate of eight shapes behind a single call surface. The shapes are sync or
 * task-returning, with or without an object argument, and with or without a Result. Each
 * constructor stores the delegate as a plain object and records a string tag for its shape. The
 * Invoke and InvokeAsync overloads switch on that tag, cast the delegate back and run it, so tag
 * and delegate must always be set as a pair. Shapes that produce no Result make every invoke
 * return null. The static factory methods only forward to the matching constructor.
 */
using System;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 软件服务
    /// </summary>
    public class Service
    {
        /// <summary>
        /// Holds the delegate with its static type erased; the only way back to a callable type is
        /// the cast chosen by _funcType. A null delegate is stored as is, and the cast of null
        /// still succeeds, so the call then throws NullReferenceException at invoke time rather
        /// than at construction.
        /// </summary>
        private readonly object _func;
        /// <summary>
        /// The case labels in all four invoke methods compare against these exact literals. A new
        /// constructor whose tag is misspelled or lacks a case in every switch falls through to
        /// default and Error on every call.
        /// </summary>
        private readonly string _funcType;

        /// <summary>
        /// 获取服务名称
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Action action)
        {
            Name = name;
            // Name and delegate are stored without checks; a null name only shows up later in the
            // failure log text.
            _func = action;
            _funcType = "Action";
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Action<object> action)
        {
            Name = name;
            _func = action;
            _funcType = "ActionObject";
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Func<Result> func)
        {
            Name = name;
            _func = func;
            _funcType = "Func0";
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Func<object, Result> func)
        {
            Name = name;
            _func = func;
            _funcType = "Func0Object";
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Func<Task> func)
        {
            Name = name;
            _func = func;
            _funcType = "FuncTask";
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Func<object, Task> func)
        {
            Name = name;
            _func = func;
            _funcType = "FuncTaskObject";
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Func<Task<Result>> func)
        {
            Name = name;
            _func = func;
            _funcType = "FuncTaskResult";
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public Service(string name, Func<object, Task<Result>> func)
        {
            Name = name;
            _func = func;
            _funcType = "FuncTaskResultObject";
        }

        /// <summary>
        /// Logs the service name at info level and the tag at error level, then throws with the tag
        /// as message. For example, an unmatched tag "FuncX" logs "方法类型：FuncX" and throws that
        /// text.
        /// </summary>
        private void Error()
        {
            var message = $"方法类型：{_funcType}";
            GlobalInfo.Log.Info($"服务{Name}启动失败。");
            GlobalInfo.Log.Error(message);
            throw new Exception(message);
        }

        /// <summary>
        /// Delegates that accept an object receive null here. Task-returning shapes are blocked on
        /// with GetAwaiter().GetResult(), which rethrows the task's own exception rather than an
        /// AggregateException.
        /// </summary>
        public Result Invoke()
        {
            switch (_funcType)
            {
                case "Action":
                    ((Action)_func)();
                    // Shapes without a Result return null, so a caller cannot tell them apart from
                    // a Func that itself returned null.
                    return null;
                case "ActionObject":
                    ((Action<object>)_func)(null);
                    return null;
                case "Func0":
                    return ((Func<Result>)_func)();
                case "Func0Object":
                    return ((Func<object, Result>)_func)(null);
                case "FuncTask":
                    ((Func<Task>)_func)().GetAwaiter().GetResult();
                    return null;
                case "FuncTaskObject":
                    ((Func<object, Task>)_func)(null).GetAwaiter().GetResult();
                    return null;
                case "FuncTaskResult":
                    return ((Func<Task<Result>>)_func)().GetAwaiter().GetResult();
                case "FuncTaskResultObject":
                    return ((Func<object, Task<Result>>)_func)(null).GetAwaiter().GetResult();
                default:
                    Error();
                    // Error always throws, but the compiler cannot see that, so this return keeps
                    // every path returning a value.
                    return null;
            }
        }

        /// <summary>
        /// The argument reaches only the four object-taking shapes; the others silently drop it.
        /// For example, a service built from Func&lt;Result&gt; and called as Invoke(42) runs
        /// func() and ignores 42.
        /// </summary>
        public Result Invoke(object param)
        {
            switch (_funcType)
            {
                case "Action":
                    ((Action)_func)();
                    return null;
                case "ActionObject":
                    ((Action<object>)_func)(param);
                    return null;
                case "Func0":
                    return ((Func<Result>)_func)();
                case "Func0Object":
                    return ((Func<object, Result>)_func)(param);
                case "FuncTask":
                    ((Func<Task>)_func)().GetAwaiter().GetResult();
                    return null;
                case "FuncTaskObject":
                    ((Func<object, Task>)_func)(param).GetAwaiter().GetResult();
                    return null;
                case "FuncTaskResult":
                    return ((Func<Task<Result>>)_func)().GetAwaiter().GetResult();
                case "FuncTaskResultObject":
                    return ((Func<object, Task<Result>>)_func)(param).GetAwaiter().GetResult();
                default:
                    Error();
                    return null;
            }
        }

        /// <summary>
        /// Synchronous shapes run to completion on the caller's thread before the returned task
        /// exists, so they gain nothing from awaiting. Because this is an async method, an
        /// exception from Error or from the delegate is stored in the returned task and surfaces
        /// only when it is awaited.
        /// </summary>
        public async Task<Result> InvokeAsync()
        {
            switch (_funcType)
            {
                case "Action":
                    ((Action)_func)();
                    return null;
                case "ActionObject":
                    ((Action<object>)_func)(null);
                    return null;
                case "Func0":
                    return ((Func<Result>)_func)();
                case "Func0Object":
                    return ((Func<object, Result>)_func)(null);
                case "FuncTask":
                    // ConfigureAwait(false) lets the rest of this method continue on any thread
                    // instead of the caller's captured context.
                    await ((Func<Task>)_func)().ConfigureAwait(false);
                    return null;
                case "FuncTaskObject":
                    await ((Func<object, Task>)_func)(null).ConfigureAwait(false);
                    return null;
                case "FuncTaskResult":
                    return await ((Func<Task<Result>>)_func)().ConfigureAwait(false);
                case "FuncTaskResultObject":
                    return await ((Func<object, Task<Result>>)_func)(null).ConfigureAwait(false);
                default:
                    Error();
                    return null;
            }
        }

        /// <summary>
        /// Same tag-to-call mapping as Invoke(object), but task shapes are awaited rather than
        /// blocked on. param is again ignored by shapes that take no argument.
        /// </summary>
        public async Task<Result> InvokeAsync(object param)
        {
            switch (_funcType)
            {
                case "Action":
                    ((Action)_func)();
                    return null;
                case "ActionObject":
                    ((Action<object>)_func)(param);
                    return null;
                case "Func0":
                    return ((Func<Result>)_func)();
                case "Func0Object":
                    return ((Func<object, Result>)_func)(param);
                case "FuncTask":
                    await ((Func<Task>)_func)().ConfigureAwait(false);
                    return null;
                case "FuncTaskObject":
                    await ((Func<object, Task>)_func)(param).ConfigureAwait(false);
                    return null;
                case "FuncTaskResult":
                    return await ((Func<Task<Result>>)_func)().ConfigureAwait(false);
                case "FuncTaskResultObject":
                    return await ((Func<object, Task<Result>>)_func)(param).ConfigureAwait(false);
                default:
                    Error();
                    return null;
            }
        }

        #region 便捷构造实例

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service New(string name, Action action)
        {
            // Only Action overloads exist under this name, so an async lambda passed here binds as
            // an async void Action. Invoke then returns at its first incomplete await. NewAsync
            // keeps the Task so callers can wait for it.
            return new Service(name, action);
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service New(string name, Action<object> action)
        {
            return new Service(name, action);
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service NewFunc(string name, Func<Result> func)
        {
            // The separate names New, NewFunc, NewAsync and NewFuncAsync each offer only one
            // return shape. This lets a call site pick the stored tag explicitly instead of
            // relying on lambda overload resolution across all eight constructors.
            return new Service(name, func);
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service NewFunc(string name, Func<object, Result> func)
        {
            return new Service(name, func);
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service NewAsync(string name, Func<Task> func)
        {
            // Produces tag FuncTask: Invoke blocks until the task completes and InvokeAsync awaits
            // it, and both return null.
            return new Service(name, func);
        }        
        
        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service NewAsync(string name, Func<object, Task> func)
        {
            return new Service(name, func);
        }

        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service NewFuncAsync(string name, Func<Task<Result>> func)
        {
            // Produces tag FuncTaskResult, the only parameterless shape whose task result is
            // passed back to the caller.
            return new Service(name, func);
        }        
        
        /// <summary>
        /// 创建软件服务实例
        /// </summary>
        /// <param name="name">服务名称</param>
        public static Service NewFuncAsync(string name, Func<object, Task<Result>> func)
        {
            // Produces tag FuncTaskResultObject: the argument given to Invoke(object) or
            // InvokeAsync(object) flows into func. The parameterless overloads pass null.
            return new Service(name, func);
        }

        #endregion
    }
}
