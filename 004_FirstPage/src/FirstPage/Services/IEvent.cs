using System;

namespace FirstPage
{
    /// <summary>
    /// Events by key within the home page module.
    /// </summary>
    public interface IEvent
    {
        void Subscribe(object owner, string key, Action<object> handler);

        void Publish(string key, object arg);
    }
}
