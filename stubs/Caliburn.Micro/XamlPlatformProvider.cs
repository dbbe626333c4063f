// Stand-in for Caliburn.Micro's WPF platform provider (not served): runs Execute.OnUIThread and the like on the
// application's dispatcher, closes a screen's window (its own, or the one it is placed in) when the screen asks to
// close, and looks through the window the window manager makes around a view to the view itself.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public class XamlPlatformProvider : IPlatformProvider
    {
        /// <summary>Marks a window the window manager made to host a view.</summary>
        internal static readonly DependencyProperty IsGeneratedProperty =
            DependencyProperty.RegisterAttached("IsGenerated", typeof(bool), typeof(XamlPlatformProvider));

        private readonly Dispatcher dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public bool InDesignMode => false;

        public bool PropertyChangeNotificationsOnUIThread => true;

        public void BeginOnUIThread(Action action) => dispatcher.BeginInvoke(action);

        public Task OnUIThreadAsync(Func<Task> action) => dispatcher.InvokeAsync(action).Task.Unwrap();

        public void OnUIThread(Action action)
        {
            if (dispatcher.CheckAccess()) action();
            else dispatcher.Invoke(action);
        }

        public object GetFirstNonGeneratedView(object view)
            => view is ContentControl host && (bool)host.GetValue(IsGeneratedProperty) ? host.Content : view;

        public void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            if (view is FrameworkElement element && !element.IsLoaded)
            {
                RoutedEventHandler loaded = null;
                loaded = (s, e) => { element.Loaded -= loaded; handler(element); };
                element.Loaded += loaded;
            }
            else handler(view);
        }

        public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            if (view is FrameworkElement element)
            {
                EventHandler updated = null;
                updated = (s, e) => { element.LayoutUpdated -= updated; handler(element); };
                element.LayoutUpdated += updated;
            }
        }

        public Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            return ct =>
            {
                foreach (var view in views)
                {
                    // A view placed straight in a window made around it (as 005's options pages are) closes that window.
                    if ((view as Window ?? (view as FrameworkElement)?.Parent) is Window window)
                    {
                        if (dialogResult != null && window.IsVisible && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                            window.DialogResult = dialogResult;
                        else
                            window.Close();
                        break;
                    }
                }
                return Task.CompletedTask;
            };
        }
    }
}
