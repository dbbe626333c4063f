using Caliburn.Micro;
using System.ComponentModel;
using System.Windows;

namespace SyviLix.Views
{
    /// <summary>
    /// Shows the view of the shell's active section.
    /// </summary>
    public partial class ShellView : Window
    {
        public ShellView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is INotifyPropertyChanged model)
                {
                    model.PropertyChanged += ActiveItemChanged;
                    ShowActiveItem();
                }
            };
        }

        void ActiveItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IHaveActiveItem.ActiveItem))
            {
                ShowActiveItem();
            }
        }

        void Options_Click(object sender, RoutedEventArgs e)
        {
            _ = (DataContext as ViewModels.ShellViewModel)?.ShowOptions();
        }

        /// <summary>
        /// Places the active section's view: the one it already has, else one located and attached
        /// to it, so the section's OnViewLoaded runs.
        /// </summary>
        void ShowActiveItem()
        {
            var item = (DataContext as IHaveActiveItem)?.ActiveItem;
            ActiveItemView.Content = item == null ? null
                : (item as IViewAware)?.GetView(null) is UIElement view && !(view is Window) ? view
                : ViewLocator.LocateForModel(item);
        }
    }
}
