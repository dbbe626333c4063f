using System;
using System.Collections.Generic;
using System.Linq;

namespace FirstPage
{
    /// <summary>
    /// Process-wide message handlers, each under the token Subscribe returns.
    /// </summary>
    public static class MessageBus
    {
        static readonly Dictionary<string, Action<object>> handlers = new Dictionary<string, Action<object>>();

        public static string Subscribe(Action<object> handler)
        {
            var token = Guid.NewGuid().ToString("N");
            lock (handlers)
                handlers[token] = handler;
            return token;
        }

        public static void UnSubscribe(string token)
        {
            if (token == null)
                return;
            lock (handlers)
                handlers.Remove(token);
        }

        public static void Publish(object message)
        {
            List<Action<object>> list;
            lock (handlers)
                list = handlers.Values.ToList();
            foreach (var handler in list)
                handler(message);
        }
    }
}
