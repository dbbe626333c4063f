using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace SoldaLix.Controls
{
    /// <summary>
    /// 带 WPF 预览占位符的文本框
    /// </summary>
    [TemplatePart(Name = "PART_Prompt", Type = typeof(TextBlock))]
    public class PromptBox : TextBox
    {
        /// <summary>
        /// 提示文本控件
        /// </summary>
        private TextBlock? mPromptBlock;

        /// <summary>
        /// 占位符提示词
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.Register(nameof(Placeholder), typeof(string),
                typeof(PromptBox), new PropertyMetadata("Input Text"));

        /// <summary>
        /// 实例化一个对象。
        /// </summary>
        public PromptBox() => DefaultStyleKey = typeof(PromptBox);
        
        /// <summary>
        /// 占位符提示词
        /// </summary>
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        /// <summary>
        /// 应用样式模板。
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            mPromptBlock =
                GetTemplateChild("PART_Prompt") as TextBlock;
            if (mPromptBlock != null)
            {
                // Bound to this control rather than the template's DataContext, so changing
                // Placeholder later updates the hint without reapplying the template.
                var binding = new Binding(nameof(Placeholder))
                {
                    Source = this,
                    Mode = BindingMode.OneWay
                };
                mPromptBlock.SetBinding(TextBlock.TextProperty, binding);
            }
            // Sets the initial visibility, since text or focus may already be present before the
            // template part exists.
            SetShowPrompt();
        }

        /// <summary>
        /// 设置是否显示提示词。
        /// </summary>
        void SetShowPrompt()
        {
            // A template without PART_Prompt leaves this null, so every visibility update becomes
            // a no-op instead of throwing.
            if (mPromptBlock == null)
            {
                return;
            }
            // Shown only while the text is empty or whitespace and the box lacks keyboard focus,
            // so a field holding only spaces still shows the hint.
            mPromptBlock.Visibility = string.IsNullOrWhiteSpace(Text) && !IsKeyboardFocused ?
                Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 文本变化时调用此方法。
        /// </summary>
        /// <param name="e">参数。</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            SetShowPrompt();
        }

        /// <summary>
        /// 当控件聚焦状态变化时调用此方法。
        /// </summary>
        /// <param name="e">参数。</param>
        protected override void OnIsKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusedChanged(e);
            // Focus alone changes visibility, so this must run even when the text is unchanged.
            SetShowPrompt();
        }
    }
}
