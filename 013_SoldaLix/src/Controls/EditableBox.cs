/*
 * Shows a text value read-only and switches to an in-place text editor on double-click, with the
 * IsInEditMode property driving every switch. Each change of IsInEditMode runs ToEditState, which
 * either fills and focuses the edit box or hides it and commits its text. The optional BeginEdit
 * hook can supply the starting text or cancel by returning null, and the optional EndEdit hook
 * receives the result in place of writing Text. Editing ends on Enter, on loss of keyboard focus,
 * or when IsEditable is turned off.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoldaLix.Controls
{
    /// <summary>
    /// 双击编辑文字 名称框
    /// </summary>
    public class EditableBox : Control
    {
        /// <summary>
        /// Text 文字
        /// </summary>
        public String Text
        {
            get => (String)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Text 依赖属性
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(String), typeof(EditableBox), new PropertyMetadata(null));

        /// <summary>
        /// TextWrapping
        /// </summary>
        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        /// <summary>
        /// TextWrapping
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(EditableBox), new PropertyMetadata(TextWrapping.NoWrap));

        /// <summary>
        /// TextTrimming
        /// </summary>
        public TextTrimming TextTrimming
        {
            get => (TextTrimming)GetValue(TextTrimmingProperty);
            set => SetValue(TextTrimmingProperty, value);
        }

        /// <summary>
        /// TextTrimming
        /// </summary>
        public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register("TextTrimming", typeof(TextTrimming), typeof(EditableBox), new PropertyMetadata(TextTrimming.WordEllipsis));

        /// <summary>
        /// IsEditable 是否可编辑
        /// </summary>
        public Boolean IsEditable
        {
            get => (Boolean)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        /// <summary>
        /// IsEditable 是否可编辑 依赖属性
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(Boolean), typeof(EditableBox), new PropertyMetadata(true, (c, e) =>
        {
            // Turning IsEditable off ends an edit in progress, and that change commits the edit
            // box text through ToEditState; if IsInEditMode is already false, nothing happens.
            if (c is EditableBox eb && !eb.IsEditable)
                eb.IsInEditMode = false;
        }));

        /// <summary>
        /// IsInEditMode 是否在编辑
        /// </summary>
        public Boolean IsInEditMode
        {
            get => (Boolean)GetValue(IsInEditModeProperty);
            set => SetValue(IsInEditModeProperty, value);
        }

        /// <summary>
        /// IsInEditMode 是否在编辑 依赖属性
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(Boolean), typeof(EditableBox), new PropertyMetadata(false, (c, e) =>
        {
            // WPF calls this only when the value actually changes, so setting true twice does not
            // re-run BeginEdit; both directions run ToEditState with isEndEdit true.
            if (c is EditableBox eb)
                eb.ToEditState();
        }));

        /// <summary>
        /// 开始编辑方法 返回编辑前string文本
        /// </summary>
        public Func<String, Task<String>> BeginEdit
        {
            // Receives the current Text and returns the string placed in the edit box; a null
            // result cancels entering edit mode.
            get => (Func<String, Task<String>>)GetValue(BeginEditProperty);
            set => SetValue(BeginEditProperty, value);
        }

        /// <summary>
        /// 开始编辑方法 BeginEdit 依赖属性
        /// </summary>
        public static readonly DependencyProperty BeginEditProperty = DependencyProperty.Register("BeginEdit", typeof(Func<String, Task<String>>), typeof(EditableBox), new PropertyMetadata(null));

        /// <summary>
        /// 结束编辑方法 String参数为当前编辑内容
        /// </summary>
        public Action<String> EndEdit
        {
            // When this is set, the control never writes the edited text back into Text itself.
            get => (Action<String>)GetValue(EndEditProperty);
            set => SetValue(EndEditProperty, value);
        }

        /// <summary>
        /// 结束编辑方法 EndEdit 依赖属性
        /// </summary>
        public static readonly DependencyProperty EndEditProperty = DependencyProperty.Register("EndEdit", typeof(Action<String>), typeof(EditableBox), new PropertyMetadata(null));

        /// <summary>
        /// Both parts stay null until a template supplies them, so every use in ToEditState checks
        /// for null.
        /// </summary>
        TextBlock boxText;

        TextBox boxEdit;

        public EditableBox()
        {
            DefaultStyleKey = typeof(EditableBox);
            // The double-click only sets the flag, and the property callback does the switching.
            MouseDoubleClick += ProjectName_MouseDoubleClick;
        }

        private void ProjectName_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            IsInEditMode = true;
        }

        /// <summary>
        /// 应用xaml模板后 初始化
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // xaml 必须声明x: Name属性，匹配类成员名
            boxText = (TextBlock)GetTemplateChild("boxText");

            boxEdit = (TextBox)GetTemplateChild("boxEdit");

            if (boxEdit != null)
                boxEdit.KeyDown += BoxEdit_KeyDown;

            // Passing false syncs the visuals to the current mode without copying the still-empty
            // edit box into Text or EndEdit.
            ToEditState(false);
        }

        /// <summary>
        /// 编辑框按键事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BoxEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                IsInEditMode = false;
                // Marking the key handled stops Enter from routing further once edit mode has
                // ended.
                e.Handled = true;
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            // Moving focus anywhere outside the control commits the edit the same way Enter does.
            if (!IsKeyboardFocusWithin)
                IsInEditMode = false;
        }

        /// <summary>
        /// 切换编辑或只读状态
        /// </summary>
        /// <param name="isEndEdit">如果要退出编辑，是否调用结束编辑方法返回变化的文字</param>
        private async void ToEditState(Boolean isEndEdit = true)
        {
            if (IsInEditMode)
            {
                String str = null;
                // The switch waits for the awaited hook, so IsInEditMode is already true while the
                // visuals are still read-only.
                if (BeginEdit != null)
                    str = await BeginEdit(Text);
                else
                    str = Text ?? "";

                // IsEditable is checked only after BeginEdit has run; setting the flag false
                // re-enters ToEditState, so the read-only branch then commits whatever text the
                // edit box already holds.
                if (!IsEditable || str == null)
                {
                    IsInEditMode = false;
                    return;
                }

                //切换为无边框状态
                if (boxText != null)
                    boxText.Visibility = Visibility.Collapsed;

                if (boxEdit != null)
                {
                    boxEdit.Text = str;

                    //切换为编辑状态
                    boxEdit.Visibility = Visibility.Visible;

                    boxEdit.Focus();
                    // Selecting all lets the first keystroke replace the old text.
                    boxEdit.SelectAll();
                }
                else
                    Focus();
            }
            else
            {
                //切换为带边框状态
                if (boxText != null)
                    boxText.Visibility = Visibility.Visible;

                if (boxEdit != null)
                    boxEdit.Visibility = Visibility.Collapsed;

                // Only OnApplyTemplate passes false; every other exit from edit mode commits.
                if (isEndEdit)
                {
                    if (boxEdit != null)
                    {
                        // For example, with Text "Alpha" and the user typing "Beta" then Enter,
                        // EndEdit gets "Beta" if it is set; otherwise Text becomes "Beta".
                        if (EndEdit != null)
                            EndEdit(boxEdit.Text);
                        else
                            Text = boxEdit.Text;
                    }
                }
            }
        }
    }
}
