using System;
using System.Collections.Generic;
using System.Linq;

namespace FirstPage
{
    /// <summary>
    /// The module's IEvent: handlers by key, called in the order they subscribed.
    /// </summary>
    public class EventCenter : IEvent
    {
        public static EventCenter Instance { get; } = new EventCenter();

        readonly Dictionary<string, List<Tuple<object, Action<object>>>> handlers = new Dictionary<string, List<Tuple<object, Action<object>>>>();

        public void Subscribe(object owner, string key, Action<object> handler)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(key, out var list))
                    handlers[key] = list = new List<Tuple<object, Action<object>>>();
                list.Add(Tuple.Create(owner, handler));
            }
        }

        public void Publish(string key, object arg)
        {
            List<Tuple<object, Action<object>>> list;
            lock (handlers)
            {
                if (!handlers.TryGetValue(key, out list))
                    return;
                list = list.ToList();
            }
            foreach (var item in list)
                item.Item2(arg);
        }
    }
}
