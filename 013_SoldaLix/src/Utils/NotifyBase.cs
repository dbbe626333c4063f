/*
 * Lets derived classes store property values and raise PropertyChanged only when a value actually
 * changes, naming the property by string or by lambda.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Newtonsoft.Json;



namespace SoldaLix.Utils {
    public class NotifyBase : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool Set<T>(string propertyName, ref T field, T newValue) {
            // object.Equals treats two nulls as equal, so setting null over null raises no event.
            if (!Equals(field, newValue)) {
                field = newValue;
                NotifyPropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as Set(string, ...), with the property named by a lambda such as () => Name.
        /// </summary>
        protected bool Set<T>(Expression<Func<T>> property, ref T field, T newValue) {
            // Throws InvalidCastException unless the lambda body is a plain member access such as
            // () => Name.
            return Set(((MemberExpression)property.Body).Member.Name, ref field, newValue);
        }

        protected void NotifyPropertyChanged(string propertyName = null) {
            // Copying to a local avoids a null call if the last handler unsubscribes after the
            // check.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
