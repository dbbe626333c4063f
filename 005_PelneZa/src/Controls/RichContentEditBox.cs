/*
 * Defines an editing control whose SendClick routed event and send-button label are registered
 * once per type. Its constructor creates two commands for the template to bind: SelectEmojiCommand
 * runs SelectEmoji with the command parameter, and ImagesDeleteCommand runs DeleteImages after
 * asking CanDeleteImages. The template is expected to supply named parts such as the edit box, the
 * emoji popup, and the image and emoji lists.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PelneZa.Controls
{
    [TemplatePart(Name = "Part_EmojiButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_ImageButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_SendButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_EmojiPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "Part_ImageView", Type = typeof(ListView))]
    [TemplatePart(Name = "Part_EmojiView", Type = typeof(ListView))]
    [TemplatePart(Name = "Part_EditBox", Type = typeof(RichTextBox))]
    public partial class RichContentEditBox : Control
    {
        static RichContentEditBox()
        {
            // Tunnel routing means handlers on ancestors run before this control's own; the
            // registered handler type is RoutedEventHandler, as SendClick's.
            SendClickEvent = EventManager.RegisterRoutedEvent("SendClick", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(RichContentEditBox));
            // Points the default style key at this type, so the control picks up the style keyed
            // by RichContentEditBox from the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RichContentEditBox), new FrameworkPropertyMetadata(typeof(RichContentEditBox)));
            // The send button's label defaults to the shown string until a style or binding sets
            // another.
            SendButtonContentProperty = DependencyProperty.Register(nameof(SendButtonContent), typeof(string), typeof(RichContentEditBox), new PropertyMetadata("发表"));
        }
        public RichContentEditBox()
        {
            // Created in the instance constructor, so each control has its own pair of commands;
            // the delete command ignores the parameter it is executed with and calls DeleteImages.
            ImagesDeleteCommand = new RelayCommand
            {
                CanExecuteAction = CanDeleteImages,
                ExecuteAction = o => DeleteImages()
            };
            SelectEmojiCommand = new RelayCommand
            {
                ExecuteAction = SelectEmoji
            };
        }
        public override void OnApplyTemplate()
        {
        }
        private void InitializeEmojis()
        {
        }
        private void OnEmojiButtonClick(object sender, RoutedEventArgs e)
        {
        }
        private void OnImageButtonClick(object sender, RoutedEventArgs e)
        {
        }
        private void OnSendButtonClick(object sender, RoutedEventArgs e)
        {
        }
        private object CreateImage(string path)
        {
            return null;
        }
        /// <summary>
        /// Returns true for any parameter, so ImagesDeleteCommand always reports itself as
        /// executable.
        /// </summary>
        private bool CanDeleteImages(object parameter)
        {
            return true;
        }
        private void DeleteImages()
        {
        }
        private void SelectEmoji(object parameter)
        {
        }
        private async Task SendContentAsync()
        {
        }
        /// <summary>
        /// Handlers are added to SendClickEvent, so they run when that routed event is raised.
        /// </summary>
        public event RoutedEventHandler SendClick
        {
            add { AddHandler(SendClickEvent, value); }
            remove { RemoveHandler(SendClickEvent, value); }
        }

        public string SendButtonContent
        {
            get => (string)GetValue(SendButtonContentProperty);
            set => SetValue(SendButtonContentProperty, value);
        }
        /// <summary>
        /// Both command properties are get-only and are set once, in the constructor.
        /// </summary>
        public RelayCommand SelectEmojiCommand { get; }
        public RelayCommand ImagesDeleteCommand { get; }
    }
}
