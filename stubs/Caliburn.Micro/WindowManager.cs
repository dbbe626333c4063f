// Stand-in for Caliburn.Micro's WPF window manager (not served): shows the view that belongs to a view model,
// found by name (FooViewModel -> FooView) and bound to it by ViewModelBinder; a root model that guards its close
// is asked before its window closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        Task<bool?> ShowDialogAsync(object rootModel, object context = null, IDictionary<string, object> settings = null);
        Task ShowWindowAsync(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public virtual async Task<bool?> ShowDialogAsync(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = await CreateWindowAsync(rootModel, settings);
            return window.ShowDialog();
        }

        public virtual async Task ShowWindowAsync(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = await CreateWindowAsync(rootModel, settings);
            window.Show();
        }

        protected virtual async Task<Window> CreateWindowAsync(object rootModel, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModelType(rootModel);
            var window = view as Window;
            if (window == null)
            {
                // The window made here is marked generated, so the model's OnViewLoaded gets the view it hosts.
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
                window.SetValue(XamlPlatformProvider.IsGeneratedProperty, true);
            }
            ViewModelBinder.Bind(rootModel, window);
            if (window.Owner == null && Application.Current?.MainWindow != null && Application.Current.MainWindow != window && Application.Current.MainWindow.IsLoaded)
                window.Owner = Application.Current.MainWindow;
            if (settings != null)
                foreach (var pair in settings)
                    window.GetType().GetProperty(pair.Key)?.SetValue(window, pair.Value);
            if (rootModel is IHaveDisplayName named && string.IsNullOrEmpty(window.Title))
                window.Title = named.DisplayName;
            if (rootModel is IGuardClose guard)
                GuardClose(window, guard);
            if (rootModel is IActivate)
                await ScreenExtensions.TryActivateAsync(rootModel);
            if (rootModel is IDeactivate)
                window.Closed += async (s, e) => await ScreenExtensions.TryDeactivateAsync(rootModel, true);
            return window;
        }

        /// <summary>Holds each close back until the model answers CanCloseAsync, then closes again when it agrees.</summary>
        static void GuardClose(Window window, IGuardClose guard)
        {
            var agreed = false;
            window.Closing += async (s, e) =>
            {
                if (e.Cancel) return;
                if (agreed)
                {
                    agreed = false;
                    return;
                }
                var dialogResult = window.DialogResult;
                e.Cancel = true;
                await Task.Yield();
                if (!await guard.CanCloseAsync(CancellationToken.None)) return;
                agreed = true;
                if (dialogResult == null) window.Close();
                else if (window.DialogResult != dialogResult) window.DialogResult = dialogResult;
            };
        }
    }

    public static class ViewLocator
    {
        /// <summary>Creates the view for the model and binds it to the model (ViewModelBinder.Bind), which attaches it.</summary>
        public static UIElement LocateForModel(object model)
        {
            var view = LocateForModelType(model);
            ViewModelBinder.Bind(model, view);
            return view;
        }

        /// <summary>Creates the view whose type name is the model's with "ViewModel" turned into "View".</summary>
        internal static UIElement LocateForModelType(object model)
        {
            var viewType = FindViewType(model);
            return viewType == null
                ? new System.Windows.Controls.TextBlock { Text = model.GetType().FullName.Replace("ViewModel", "View") + " not found" }
                : (UIElement)Activator.CreateInstance(viewType);
        }

        /// <summary>The model's view type, searched in every loaded assembly; null when there is none.</summary>
        internal static Type FindViewType(object model)
        {
            var name = model.GetType().FullName.Replace("ViewModel", "View");
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name, false))
                .FirstOrDefault(t => t != null && typeof(UIElement).IsAssignableFrom(t));
        }
    }
}
