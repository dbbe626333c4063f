using System;
using System.ComponentModel;

namespace FirstPage
{
    /// <summary>
    /// Runs an action each time a watched view model reports a property change.
    /// </summary>
    public class SimpleMonitor
    {
        public static SimpleMonitor Instance { get; } = new SimpleMonitor();

        public void Invoke(object target, Action action)
        {
            if (target is INotifyPropertyChanged notify && action != null)
                notify.PropertyChanged += (s, e) => action();
        }
    }
}
