// Stand-in for Caliburn.Micro's WPF window manager (not served): shows the view that belongs to a view model,
// found by name (FooViewModel -> FooView), with the view model as its DataContext.
using System;
using System.Collections.Generic;
using System.Linq;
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
            var view = ViewLocator.LocateForModel(rootModel);
            var window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
            if (window.Owner == null && Application.Current?.MainWindow != null && Application.Current.MainWindow != window && Application.Current.MainWindow.IsLoaded)
                window.Owner = Application.Current.MainWindow;
            if (settings != null)
                foreach (var pair in settings)
                    window.GetType().GetProperty(pair.Key)?.SetValue(window, pair.Value);
            if (rootModel is IHaveDisplayName named && string.IsNullOrEmpty(window.Title))
                window.Title = named.DisplayName;
            if (rootModel is IActivate)
                await ScreenExtensions.TryActivateAsync(rootModel);
            if (rootModel is IDeactivate)
                window.Closed += async (s, e) => await ScreenExtensions.TryDeactivateAsync(rootModel, true);
            if (rootModel is IViewAware aware)
                aware.AttachView(window);
            return window;
        }
    }

    public static class ViewLocator
    {
        /// <summary>Creates the view whose type name is the model's with "ViewModel" turned into "View", searched in every loaded assembly.</summary>
        public static UIElement LocateForModel(object model)
        {
            var name = model.GetType().FullName.Replace("ViewModel", "View");
            var viewType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name, false))
                .FirstOrDefault(t => t != null);
            var view = viewType == null
                ? new System.Windows.Controls.TextBlock { Text = name + " not found" }
                : (UIElement)Activator.CreateInstance(viewType);
            if (view is FrameworkElement element)
                element.DataContext = model;
            return view;
        }
    }
}
