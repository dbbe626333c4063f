/*
 * A CheckBox subclass that carries extra display data for its template as dependency properties:
 * an expand icon, a content icon with size, brush and padding, a text and a count. The static
 * constructor points WPF at a default style keyed by this type, so the control's look comes from
 * that style's template. Once the template is applied, a left mouse press on its expand part
 * raises the bubbling ExpandList event and, when IsRecordClickDelete is set, also records a user
 * behavior through GlobalCache.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LocalManagement.Controls
{
    public class RichCheckBox : CheckBox
    {
        /// <summary>
        /// Defaults to false, so expand presses record nothing unless a consumer opts in; the flag
        /// is read at press time, not when the handler is attached.
        /// </summary>
        public static readonly DependencyProperty IsRecordClickDeleteProperty =
            DependencyProperty.Register(nameof(IsRecordClickDelete), typeof(bool), typeof(RichCheckBox),
                new PropertyMetadata(false));

        /// <summary>
        /// 是否展开
        /// </summary>
        public static readonly DependencyProperty IsExpandProperty =
            DependencyProperty.Register(nameof(IsExpand), typeof(bool), typeof(RichCheckBox),
                new PropertyMetadata(false));

        /// <summary>
        /// 展开按钮图标路径
        /// </summary>
        public static readonly DependencyProperty ExpandPathDataProperty =
            DependencyProperty.Register(nameof(ExpandPathData), typeof(object), typeof(RichCheckBox),
                new PropertyMetadata(null));

        /// <summary>
        /// 内容中的图标路径
        /// </summary>
        public static readonly DependencyProperty TextPathDataProperty =
            DependencyProperty.Register(nameof(TextPathData), typeof(object), typeof(RichCheckBox),
                new PropertyMetadata(null));

        /// <summary>
        /// 内容文本
        /// </summary>
        public static readonly DependencyProperty TextDataProperty =
            DependencyProperty.Register(nameof(TextData), typeof(string), typeof(RichCheckBox),
                new PropertyMetadata(null));

        /// <summary>
        /// 数目文本
        /// </summary>
        public static readonly DependencyProperty CountTextProperty =
            DependencyProperty.Register(nameof(CountText), typeof(string), typeof(RichCheckBox),
                new PropertyMetadata(null));

        /// <summary>
        /// 图标宽度
        /// </summary>
        public static readonly DependencyProperty PathWidthProperty =
            DependencyProperty.Register(nameof(PathWidth), typeof(double), typeof(RichCheckBox),
                new PropertyMetadata(0d));

        /// <summary>
        /// 图标高度
        /// </summary>
        public static readonly DependencyProperty PathHeightProperty =
            DependencyProperty.Register(nameof(PathHeight), typeof(double), typeof(RichCheckBox),
                new PropertyMetadata(0d));

        /// <summary>
        /// 图标画笔
        /// </summary>
        public static readonly DependencyProperty PathBrushProperty =
            DependencyProperty.Register(nameof(PathBrush), typeof(Brush), typeof(RichCheckBox),
                new PropertyMetadata(null));

        /// <summary>
        /// 图标距离文本的距离
        /// </summary>
        public static readonly DependencyProperty PathPaddingProperty =
            DependencyProperty.Register(nameof(PathPadding), typeof(Thickness), typeof(RichCheckBox),
                new PropertyMetadata(new Thickness()));

        /// <summary>
        /// 展开事件
        /// </summary>
        public static readonly RoutedEvent ExpandListEvent = EventManager.RegisterRoutedEvent(
            nameof(ExpandList), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventArgs<object>), typeof(RichCheckBox));

        /// <summary>
        /// 点击事件
        /// </summary>
        public static readonly RoutedEvent KeepClickEvent = EventManager.RegisterRoutedEvent(
            nameof(KeepClick), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventArgs<object>), typeof(RichCheckBox));

        static RichCheckBox()
        {
            // Without this override the control would keep CheckBox's default style, which has no
            // parts bound to the properties declared here.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RichCheckBox), new FrameworkPropertyMetadata(typeof(RichCheckBox)));
        }

        /// <summary>
        /// These wrappers only forward to GetValue and SetValue; XAML and bindings set the
        /// registered properties directly and skip the accessors, so logic added here would not run
        /// for them.
        /// </summary>
        public bool IsRecordClickDelete
        {
            get => (bool)GetValue(IsRecordClickDeleteProperty);
            set => SetValue(IsRecordClickDeleteProperty, value);
        }
        public bool IsExpand
        {
            get { return (bool)GetValue(IsExpandProperty); }
            set { SetValue(IsExpandProperty, value); }
        }
        public object ExpandPathData
        {
            get { return GetValue(ExpandPathDataProperty); }
            set { SetValue(ExpandPathDataProperty, value); }
        }
        public object TextPathData
        {
            get { return GetValue(TextPathDataProperty); }
            set { SetValue(TextPathDataProperty, value); }
        }
        public string TextData
        {
            get { return (string)GetValue(TextDataProperty); }
            set { SetValue(TextDataProperty, value); }
        }
        public string CountText
        {
            get { return (string)GetValue(CountTextProperty); }
            set { SetValue(CountTextProperty, value); }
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
        public Thickness PathPadding
        {
            get { return (Thickness)GetValue(PathPaddingProperty); }
            set { SetValue(PathPaddingProperty, value); }
        }

        /// <summary>
        /// 展开
        /// </summary>
        public event RoutedEventHandler ExpandList
        {
            // Handlers go into the element's routed-event store rather than a delegate field, so a
            // handler added on an ancestor also receives this bubbling event.
            add { AddHandler(ExpandListEvent, value); }
            remove { RemoveHandler(ExpandListEvent, value); }
        }
        /// <summary>
        /// 点击
        /// </summary>
        public event RoutedEventHandler KeepClick
        {
            add { AddHandler(KeepClickEvent, value); }
            remove { RemoveHandler(KeepClickEvent, value); }
        }

        /// <summary>
        /// The press handler is attached only here, so it is tied to whichever template instance is
        /// current when this runs.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Checked once at template time: if ExpandPathData is still null here, no handler is
            // attached, and setting it later attaches none until the template is applied again.
            if (ExpandPathData != null)
            {
                // If the template has no part named PART_Expand, or that part is not a Grid, the
                // match fails and presses on the expand area do nothing.
                if (GetTemplateChild("PART_Expand") is Grid ExpandButton)
                {
                    ExpandButton.MouseLeftButtonDown += (object sender, MouseButtonEventArgs e) =>
                    {
                        // Raised before any recording, so ExpandList handlers run on every press
                        // whatever IsRecordClickDelete holds; the new object is passed as the
                        // event's source.
                        this.RaiseEvent(new RoutedEventArgs(ExpandListEvent, new object()));
                        if (IsRecordClickDelete)
                        {
                            GlobalCache.RecordUserBehavior(BehaviorUid.Filter25);
                            return;
                        }
                    };
                }
            }
        }
    }
}
