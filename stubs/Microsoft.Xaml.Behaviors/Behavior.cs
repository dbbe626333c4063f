// Stand-in for Microsoft.Xaml.Behaviors.Behavior / Behavior<T> (Microsoft.Xaml.Behaviors.Wpf is not served).
// Only what the suite calls: Attach/Detach, AssociatedObject, OnAttached/OnDetaching.
using System;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior : DependencyObject
    {
        private readonly Type associatedType;

        protected Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObjectBase { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObjectBase)
                return;
            if (AssociatedObjectBase != null)
                throw new InvalidOperationException("The behavior is already attached to another object.");
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException("The behavior cannot be attached to " + dependencyObject.GetType().Name + ".");
            AssociatedObjectBase = dependencyObject;
            if (dependencyObject != null)
                OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObjectBase = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected T AssociatedObject => (T)AssociatedObjectBase;
    }
}
