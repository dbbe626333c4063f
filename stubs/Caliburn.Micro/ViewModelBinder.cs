// Stand-in for Caliburn.Micro's WPF view-model binder and name conventions (not served): joins each element the
// view names (x:Name) to the model member of that name, sets the model as DataContext (also of a window made around
// the view, as Caliburn.Micro binds that window) and attaches the view.
// A method runs on a button's Click (Can<Name> drives IsEnabled); a property is bound to the element's default
// property, and a ContentControl (or an ItemsControl's items, a TabControl's pages under DisplayName headers) shows
// the view located for the property's value.
// An element that already sets that property, Click or Command is left as it is.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Caliburn.Micro
{
    public static class ViewModelBinder
    {
        /// <summary>The model a ContentControl shows: its Content becomes the model's view, kept current.</summary>
        static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(ViewModelBinder),
            new PropertyMetadata((d, e) => ((ContentControl)d).Content = ViewFor(e.NewValue)));

        /// <summary>The item template of a bound ItemsControl: each item shown through ModelProperty.</summary>
        static readonly DataTemplate ItemTemplate = CreateItemTemplate();

        /// <summary>The header template of a bound TabControl: each item's DisplayName.</summary>
        static readonly DataTemplate HeaderTemplate = CreateHeaderTemplate();

        /// <summary>Applies the name conventions to the view (the one a generated window hosts), sets the model as its DataContext (and the generated window's) and attaches the view to the model.</summary>
        public static void Bind(object model, DependencyObject view)
        {
            if (PlatformProvider.Current.GetFirstNonGeneratedView(view) is FrameworkElement root)
            {
                ApplyConventions(model, root);
                root.DataContext = model;
            }
            if (view is Window window)
                window.DataContext = model;
            (model as IViewAware)?.AttachView(view, null);
        }

        static void ApplyConventions(object model, FrameworkElement root)
        {
            var type = model.GetType();
            var bound = new HashSet<string>();
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.IsSpecialName || method.ContainsGenericParameters || !method.GetParameters().All(p => p.IsOptional)
                    || !(root.FindName(method.Name) is ButtonBase button) || !bound.Add(method.Name)
                    || IsSet(button, ButtonBase.CommandProperty) || HasClickHandler(button))
                    continue;
                var args = method.GetParameters().Select(p => p.DefaultValue).ToArray();
                // A method returning a Task is started and left to run.
                button.Click += (s, e) => method.Invoke(model, args);
                var guard = PropertyOf(type, "Can" + method.Name);
                if (guard != null && !IsSet(button, UIElement.IsEnabledProperty))
                    SetBinding(button, UIElement.IsEnabledProperty, model, guard);
            }
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || !(root.FindName(property.Name) is FrameworkElement element) || !bound.Add(property.Name))
                    continue;
                var target = element is ToggleButton ? ToggleButton.IsCheckedProperty
                    : element is TextBox ? TextBox.TextProperty
                    : element is TextBlock ? TextBlock.TextProperty
                    : element is Image ? Image.SourceProperty
                    : element is ProgressBar ? RangeBase.ValueProperty
                    : element is ItemsControl ? ItemsControl.ItemsSourceProperty
                    : element is ContentControl ? ContentControl.ContentProperty
                    : null;
                if (target == null || IsSet(element, target))
                    continue;
                SetBinding(element, target == ContentControl.ContentProperty ? ModelProperty : target, model, property);
                if (element is ItemsControl items)
                {
                    var itemType = property.PropertyType.IsGenericType ? property.PropertyType.GetGenericArguments()[0] : null;
                    var templated = itemType != null && !itemType.IsValueType && itemType != typeof(string)
                        && items.ItemTemplate == null && items.ItemTemplateSelector == null && string.IsNullOrEmpty(items.DisplayMemberPath);
                    // A TabControl's item template is its tab header: the view goes into the page, the header shows the DisplayName.
                    if (templated && items is TabControl tabs)
                    {
                        if (tabs.ContentTemplate == null && tabs.ContentTemplateSelector == null)
                            tabs.ContentTemplate = ItemTemplate;
                        if (typeof(IHaveDisplayName).IsAssignableFrom(itemType))
                            tabs.ItemTemplate = HeaderTemplate;
                    }
                    else if (templated)
                        items.ItemTemplate = ItemTemplate;
                    // The selection goes to Active/Selected/Current + the singular of the list's name.
                    var singular = property.Name.EndsWith("ies") ? property.Name.Substring(0, property.Name.Length - 3) + "y" : property.Name.TrimEnd('s');
                    var selected = new[] { "Active", "Selected", "Current" }.Select(p => PropertyOf(type, p + singular)).FirstOrDefault(p => p != null);
                    if (items is Selector && selected != null && !IsSet(items, Selector.SelectedItemProperty))
                        SetBinding(items, Selector.SelectedItemProperty, model, selected);
                }
            }
        }

        /// <summary>The view that shows a model: its own view when it has one hosted nowhere, else a newly located one; a value with no view is shown as it is.</summary>
        static object ViewFor(object model)
        {
            if (model == null || ViewLocator.FindViewType(model) == null)
                return model;
            if ((model as IViewAware)?.GetView(null) is FrameworkElement view && !(view is Window) && view.Parent == null && VisualTreeHelper.GetParent(view) == null)
                return view;
            return ViewLocator.LocateForModel(model);
        }

        static DataTemplate CreateItemTemplate()
        {
            var host = new FrameworkElementFactory(typeof(ContentControl));
            host.SetBinding(ModelProperty, new Binding());
            return new DataTemplate { VisualTree = host };
        }

        static DataTemplate CreateHeaderTemplate()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(IHaveDisplayName.DisplayName)));
            return new DataTemplate { VisualTree = text };
        }

        static void SetBinding(FrameworkElement element, DependencyProperty target, object model, PropertyInfo property)
        {
            element.SetBinding(target, new Binding(property.Name)
            {
                Source = model,
                Mode = property.GetSetMethod() == null ? BindingMode.OneWay : BindingMode.Default,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }

        static PropertyInfo PropertyOf(System.Type type, string name) => type.GetProperties().FirstOrDefault(p => p.Name == name);

        /// <summary>Whether the element sets the property itself (a local value or a binding).</summary>
        static bool IsSet(DependencyObject element, DependencyProperty property) => element.ReadLocalValue(property) != DependencyProperty.UnsetValue;

        /// <summary>Whether the view already handles the button's Click (WPF keeps the handlers in an internal store).</summary>
        static bool HasClickHandler(ButtonBase button)
        {
            var store = typeof(UIElement).GetProperty("EventHandlersStore", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(button);
            return store?.GetType().GetMethod("GetRoutedEventHandlers")?.Invoke(store, new object[] { ButtonBase.ClickEvent }) is RoutedEventHandlerInfo[] handlers
                && handlers.Length > 0;
        }
    }
}
