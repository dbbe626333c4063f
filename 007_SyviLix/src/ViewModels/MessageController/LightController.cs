using System;
using System.Collections.Concurrent;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 消息中心的控制器：每种控制器只有一个实例，首次取用时创建
    /// </summary>
    public static class LightController
    {
        private static readonly ConcurrentDictionary<Type, object> controllers = new ConcurrentDictionary<Type, object>();

        public static T Get<T>() where T : new() => (T)controllers.GetOrAdd(typeof(T), _ => new T());
    }
}
