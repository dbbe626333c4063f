using SyviLix.ViewModels.Message;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyviLix.Views.Message
{
    /// <summary>
    /// 意见反馈
    /// </summary>
    public partial class NewSuggestView : Window
    {
        public NewSuggestView()
        {
            InitializeComponent();
        }

        void Content_TextChanged(object sender, TextChangedEventArgs e) => (DataContext as NewSuggestViewModel)?.ContentChanged((TextBox)sender);

        void Content_PreviewTextInput(object sender, TextCompositionEventArgs e) => (DataContext as NewSuggestViewModel)?.ContentTextInput(e);

        /// <summary>
        /// A picture's button removes that picture.
        /// </summary>
        void RemoveImage_Click(object sender, RoutedEventArgs e) => (DataContext as NewSuggestViewModel)?.RemoveImage((string)((Button)sender).DataContext);
    }
}
