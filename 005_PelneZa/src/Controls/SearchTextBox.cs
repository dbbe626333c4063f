/*
 * A WPF text box that shows a prompt text block while its text is empty or whitespace, and that
 * changes its background and icon fill while it has keyboard focus. The static constructor makes
 * the control look up a default style keyed to its own type. OnApplyTemplate looks up three named
 * template parts and keeps them in fields. RefreshPromptTextBlock then works on those parts after
 * the template is applied, after each text change and after each keyboard-focus change. The other
 * dependency properties only hold appearance values; the class's code reads none of them except
 * PathBrush, PathMouseOverBrush and Background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PelneZa.Controls
{
    public class SearchTextBox : TextBox
    {
        /// <summary>
        /// Template part named "Solution". It is null until OnApplyTemplate runs, or if the
        /// template lacks a TextBlock of that name; while it is null, RefreshPromptTextBlock does
        /// nothing at all.
        /// </summary>
        private TextBlock _solution;
        private Grid _root;
        private Path _path;

        /// <summary>
        /// Without this override, the control would pick up the plain TextBox style and template,
        /// and none of the named parts would be found.
        /// </summary>
        static SearchTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchTextBox), new FrameworkPropertyMetadata(typeof(SearchTextBox)));
        }

        public Brush BorderMouseOverBrush
        {
            get { return (Brush)GetValue(BorderMouseOverBrushProperty); }
            set { SetValue(BorderMouseOverBrushProperty, value); }
        }
        public CornerRadius BorderRadius
        {
            get { return (CornerRadius)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }
        public string PromptText
        {
            get { return (string)GetValue(PromptTextProperty); }
            set { SetValue(PromptTextProperty, value); }
        }
        public Brush PromptTextForeground
        {
            get { return (Brush)GetValue(PromptTextForegroundProperty); }
            set { SetValue(PromptTextForegroundProperty, value); }
        }
        /// <summary>
        /// Typed as object rather than Geometry, so any value is accepted; the code here only
        /// stores it.
        /// </summary>
        public object PathData
        {
            get { return GetValue(PathDataProperty); }
            set { SetValue(PathDataProperty, value); }
        }
        public double PathWidth
        {
            get { return (double)GetValue(PathWidthProperty); }
            set { SetValue(PathWidthProperty, value); }
        }
        public double PathHeight
        {
            get { return (double)GetValue(PathHeightProperty); }
            set { SetValue(PathHeightProperty, value); }
        }
        public Brush PathBrush
        {
            get { return (Brush)GetValue(PathBrushProperty); }
            set { SetValue(PathBrushProperty, value); }
        }
        public Brush PathMouseOverBrush
        {
            get { return (Brush)GetValue(PathMouseOverBrushProperty); }
            set { SetValue(PathMouseOverBrushProperty, value); }
        }
        public Stretch PathStretch
        {
            get { return (Stretch)GetValue(PathStretchProperty); }
            set { SetValue(PathStretchProperty, value); }
        }
        public Thickness PathMargin
        {
            get { return (Thickness)GetValue(PathMarginProperty); }
            set { SetValue(PathMarginProperty, value); }
        }
        public double PathStrokeThickness
        {
            get { return (double)GetValue(PathStrokeThicknessProperty); }
            set { SetValue(PathStrokeThicknessProperty, value); }
        }
        /// <summary>
        /// The handlers are stored through the routed-event system rather than a delegate field, so
        /// bubbling handlers on ancestors of the control also receive this event when it is raised.
        /// </summary>
        public event RoutedEventHandler StartSearch
        {
            add
            {
                AddHandler(StartSearchEvent, value);
            }
            remove
            {
                RemoveHandler(StartSearchEvent, value);
            }
        }

        /// <summary>
        /// The handler type is RoutedEventHandler, as StartSearch's. This class itself never
        /// raises the event.
        /// </summary>
        public static readonly RoutedEvent StartSearchEvent = EventManager.RegisterRoutedEvent("StartSearch", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));
        public static readonly DependencyProperty BorderMouseOverBrushProperty = DependencyProperty.Register("BorderMouseOverBrush", typeof(Brush), typeof(SearchTextBox), new PropertyMetadata(null));
        public static readonly DependencyProperty BorderRadiusProperty = DependencyProperty.Register("BorderRadius", typeof(CornerRadius), typeof(SearchTextBox), new PropertyMetadata(new CornerRadius()));
        /// <summary>
        /// The prompt has a fixed non-empty default, so the prompt block shows text even when
        /// PromptText is never set.
        /// </summary>
        public static readonly DependencyProperty PromptTextProperty = DependencyProperty.Register("PromptText", typeof(string), typeof(SearchTextBox), new PropertyMetadata("搜索"));
        public static readonly DependencyProperty PromptTextForegroundProperty = DependencyProperty.Register("PromptTextForeground", typeof(Brush), typeof(SearchTextBox), new PropertyMetadata(null));
        public static readonly DependencyProperty PathDataProperty = DependencyProperty.Register("PathData", typeof(object), typeof(SearchTextBox), new PropertyMetadata(null));
        public static readonly DependencyProperty PathWidthProperty = DependencyProperty.Register("PathWidth", typeof(double), typeof(SearchTextBox), new PropertyMetadata(0.0));
        public static readonly DependencyProperty PathHeightProperty = DependencyProperty.Register("PathHeight", typeof(double), typeof(SearchTextBox), new PropertyMetadata(0.0));
        public static readonly DependencyProperty PathBrushProperty = DependencyProperty.Register("PathBrush", typeof(Brush), typeof(SearchTextBox), new PropertyMetadata(null));
        public static readonly DependencyProperty PathMouseOverBrushProperty = DependencyProperty.Register("PathMouseOverBrush", typeof(Brush), typeof(SearchTextBox), new PropertyMetadata(null));
        public static readonly DependencyProperty PathStretchProperty = DependencyProperty.Register("PathStretch", typeof(Stretch), typeof(SearchTextBox), new PropertyMetadata(Stretch.None));
        public static readonly DependencyProperty PathMarginProperty = DependencyProperty.Register("PathMargin", typeof(Thickness), typeof(SearchTextBox), new PropertyMetadata(new Thickness()));
        public static readonly DependencyProperty PathStrokeThicknessProperty = DependencyProperty.Register("PathStrokeThickness", typeof(double), typeof(SearchTextBox), new PropertyMetadata(0.0));
        /// <summary>
        /// The parts are fetched by name and cast with "as", so a missing part or a part of the
        /// wrong type leaves the field null instead of throwing. The refresh at the end sets the
        /// initial state, because no text or focus change may follow.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _solution = GetTemplateChild("Solution") as TextBlock;
            _root = GetTemplateChild("Root") as Grid;
            _path = GetTemplateChild("PathData") as Path;
            RefreshPromptTextBlock();
        }
        /// <summary>
        /// Both the prompt visibility and the focus visuals are recomputed here from the current
        /// Text and IsKeyboardFocused, so calling this method in any order or repeatedly gives the
        /// same result.
        /// </summary>
        private void RefreshPromptTextBlock()
        {
            if (_solution != null)
            {
                string text = Text;
                // Whitespace counts as empty. With Text "  " the prompt stays Visible; with "a" it
                // becomes Hidden, which keeps its layout space.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    _solution.Visibility = Visibility.Hidden;
                }
                else
                {
                    _solution.Visibility = Visibility.Visible;
                }
                if (IsKeyboardFocused)
                {
                    if (_root != null)
                    {
                        _root.Background = Brushes.Transparent;
                    }
                    // A null PathMouseOverBrush leaves Fill at whatever it was last set to, so the
                    // icon does not change colour on focus.
                    if (_path != null && PathMouseOverBrush != null)
                    {
                        _path.Fill = PathMouseOverBrush;
                    }
                }
                else
                {
                    if (_root != null)
                    {
                        // Root takes the control's own Background only while unfocused; when
                        // focused it is forced to Transparent.
                        _root.Background = Background;
                    }
                    // As with the focused brush, a null PathBrush leaves the previous Fill in
                    // place. For example, if it is null after a focus-out, the icon keeps the
                    // focus brush.
                    if (_path != null && PathBrush != null)
                    {
                        _path.Fill = PathBrush;
                    }
                }
            }
        }
        /// <summary>
        /// The base call runs first so that TextChanged handlers still fire; the prompt is then
        /// updated from the new Text.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            RefreshPromptTextBlock();
        }
        /// <summary>
        /// Both visuals depend on IsKeyboardFocused, which already holds the new value here, so a
        /// refresh is needed on each focus change.
        /// </summary>
        protected override void OnIsKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusedChanged(e);
            RefreshPromptTextBlock();
        }
    }
}
