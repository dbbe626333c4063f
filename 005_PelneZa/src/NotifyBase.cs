/*
 * Raises INotifyPropertyChanged notifications for derived classes, calling the overridable
 * OnPropertyChanged hook before the event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PelneZa
{
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns without comparing to the old value, so every call notifies and returns true;
        /// CallerMemberName fills in the calling property's name.
        /// </summary>
        protected bool Set<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            field = newValue;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {

        }
    }
}
