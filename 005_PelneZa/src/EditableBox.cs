/*
 * A text control that switches into edit mode on a double-click or when IsInEditMode is set to
 * true, and leaves it on Escape, Enter, focus loss or IsEditable becoming false. The template
 * supplies PART_Field, which handles clicks and focus loss, and PART_TB, which handles keys. On
 * entering edit mode, the BeginEdit callback can transform Text asynchronously. On leaving,
 * EndEdit receives the final Text. Both callbacks fire only on real transitions of IsInEditMode.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelneZa
{
	public class EditableBox : Control
	{
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(EditableBox), new PropertyMetadata(null));
		public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(nameof(TextWrapping), typeof(TextWrapping), typeof(EditableBox), new PropertyMetadata(TextWrapping.NoWrap));
		public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register(nameof(TextTrimming), typeof(TextTrimming), typeof(EditableBox), new PropertyMetadata(TextTrimming.WordEllipsis));
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(nameof(IsEditable), typeof(bool), typeof(EditableBox), new PropertyMetadata(true, IsEditableProperty_PropertyChanged));
		public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(nameof(IsInEditMode), typeof(bool), typeof(EditableBox), new PropertyMetadata(false, IsInEditModeProperty_PropertyChanged));
		/// <summary>
		/// Receives the current Text; the string its task returns replaces Text.
		/// </summary>
		public static readonly DependencyProperty BeginEditProperty = DependencyProperty.Register(nameof(BeginEdit), typeof(Func<string, Task<string>>), typeof(EditableBox), new PropertyMetadata(null));
		/// <summary>
		/// Called with Text once edit mode actually ends.
		/// </summary>
		public static readonly DependencyProperty EndEditProperty = DependencyProperty.Register(nameof(EndEdit), typeof(Action<string>), typeof(EditableBox), new PropertyMetadata(null));
		public static readonly DependencyProperty TextMaxLengthProperty = DependencyProperty.Register(nameof(TextMaxLength), typeof(int), typeof(EditableBox), new PropertyMetadata(0));
		public static readonly DependencyProperty CaretBrushProperty = DependencyProperty.Register(nameof(CaretBrush), typeof(System.Windows.Media.Brush), typeof(EditableBox), new PropertyMetadata(null));

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		public int TextMaxLength
		{
			get => (int)GetValue(TextMaxLengthProperty);
			set => SetValue(TextMaxLengthProperty, value);
		}

		public TextWrapping TextWrapping
		{
			get => (TextWrapping)GetValue(TextWrappingProperty);
			set => SetValue(TextWrappingProperty, value);
		}

		public TextTrimming TextTrimming
		{
			get => (TextTrimming)GetValue(TextTrimmingProperty);
			set => SetValue(TextTrimmingProperty, value);
		}

		public bool IsEditable
		{
			get => (bool)GetValue(IsEditableProperty);
			set => SetValue(IsEditableProperty, value);
		}

		public bool IsInEditMode
		{
			get => (bool)GetValue(IsInEditModeProperty);
			set => SetValue(IsInEditModeProperty, value);
		}

		public Func<string, Task<string>> BeginEdit
		{
			get => (Func<string, Task<string>>)GetValue(BeginEditProperty);
			set => SetValue(BeginEditProperty, value);
		}

		public Action<string> EndEdit
		{
			get => (Action<string>)GetValue(EndEditProperty);
			set => SetValue(EndEditProperty, value);
		}

		public System.Windows.Media.Brush CaretBrush
		{
			get => (System.Windows.Media.Brush)GetValue(CaretBrushProperty);
			set => SetValue(CaretBrushProperty, value);
		}

		public EditableBox()
		{

		}

		void Field_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// A ClickCount of 2 or more means a double or later click, so single clicks never
			// start editing.
			if (e.ClickCount >= 2 && this.IsEditable)
			{
				this.BeginEditMode();
			}
		}

		static void IsEditableProperty_PropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var ctrl = sender as EditableBox;
			// Turning editing off while editing ends the edit and still reports Text through
			// EndEdit.
			if (ctrl != null && !ctrl.IsEditable)
			{
				ctrl.EndEditMode();
			}
		}

		static void IsInEditModeProperty_PropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var ctrl = sender as EditableBox;
			// Only the change to true is acted on; EndEditMode's change to false falls through,
			// which avoids recursion.
			if (ctrl != null && ctrl.IsInEditMode)
			{
				ctrl.BeginEditMode(false);
			}
		}

		/// <summary>
		/// Entering edit mode is idempotent: BeginEdit runs only on a false-to-true transition,
		/// which the IsInEditMode change callback reports.
		/// </summary>
		async void BeginEditMode(bool isRegainFocus = true)
		{
			// The local holds the parameter, not the mode, so only the callback's call with false
			// can run BeginEdit; the outer double-click call sees true and skips.
			var _isInEditMode = isRegainFocus;

			this.IsInEditMode = true;
			// Setting IsInEditMode re-enters through its change callback with isRegainFocus false
			// only on a real transition; that inner call runs BeginEdit, so the callback
			// fires once.
			if (this.IsInEditMode && !_isInEditMode && this.BeginEdit != null)
			{
				// Text is replaced only after the task completes, and a null result sets Text to
				// null.
				this.Text = await BeginEdit(this.Text);
			}
		}

		void EndEditMode()
		{
			// The prior mode is captured so EndEdit runs only if editing was really on, e.g. a
			// LostFocus outside edit mode does nothing.
			var _isInEditMode = this.IsInEditMode;
			this.IsInEditMode = false;
			if (!this.IsInEditMode && _isInEditMode && this.EndEdit != null)
			{
				EndEdit(this.Text);
			}
		}

		public override void OnApplyTemplate()
		{
			// Missing template parts are tolerated; the control then just has no click, focus or
			// key handling.
			var field = Template.FindName("PART_Field", this) as UIElement;
			if (field != null)
			{
				field.MouseDown += new MouseButtonEventHandler(Field_MouseDown);
				field.LostFocus += new RoutedEventHandler((_, __) => EndEditMode());
			}

			var textBox = Template.FindName("PART_TB", this) as EditTextBox;
			if (textBox != null)
			{
				textBox.PreviewKeyDown += new KeyEventHandler(TextBox_PreviewKeyDown);
			}
		}

		void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Escape and Enter both commit the same way: neither restores the text from before
			// editing.
			if (e.Key == Key.Escape)
			{
				this.EndEditMode();
				e.Handled = true;
			}
			else if (e.Key == Key.Enter)
			{
				this.EndEditMode();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Leaving edit mode on focus loss is done by PART_Field's LostFocus handler, not here.
		/// </summary>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnIsKeyboardFocusWithinChanged(e);
		}
	}
}
