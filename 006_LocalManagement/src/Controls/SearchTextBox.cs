/*
 * Extends TextBox into a search box whose template supplies a search icon area, a clear area and a
 * watermark. OnApplyTemplate looks up named template parts, keeps references to both icon paths,
 * the watermark TextBlock and the clear Grid, and wires mouse handlers. Releasing the left button
 * over the search area raises the bubbling StartSearch event, releasing it over the clear area
 * empties Text, and moving over or leaving either area swaps the matching icon between
 * PathMouseOverBrush and PathBrush. SetPromptText recomputes watermark and clear-area visibility
 * after template application and again on every text change and keyboard focus change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;

namespace LocalManagement.Controls
{
    public class SearchTextBox : TextBox
    {

        /// <summary>
        /// Registered without metadata, so the default is null until a style or caller sets it;
        /// this class never reads it, so it only matters to template bindings.
        /// </summary>
        public static readonly DependencyProperty BorderMouseOverBrushProperty =
            DependencyProperty.Register("BorderMouseOverBrush",
                typeof(Brush), typeof(SearchTextBox));

        public Brush BorderMouseOverBrush
        {
            get => (Brush)GetValue(BorderMouseOverBrushProperty);
            set => SetValue(BorderMouseOverBrushProperty, value);
        }

        /// <summary>
        /// No metadata, so the default is the all-zero CornerRadius.
        /// </summary>
        public static readonly DependencyProperty BorderRadiusProperty =
            DependencyProperty.Register("BorderRadius",
                typeof(CornerRadius), typeof(SearchTextBox));

        public CornerRadius BorderRadius
        {
            get => (CornerRadius)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        /// <summary>
        /// This default prompt applies whenever no local or style value is set; the code below only
        /// toggles the watermark's visibility and never writes its text, so the template must bind
        /// it.
        /// </summary>
        public static readonly DependencyProperty PromptTextProperty =
             DependencyProperty.Register("PromptText",
                 typeof(string), typeof(SearchTextBox), new PropertyMetadata("请输入关键词..."));

        public string PromptText
        {
            get => (string)GetValue(PromptTextProperty);
            set => SetValue(PromptTextProperty, value);
        }


        public static readonly DependencyProperty PromptTextForegroundProperty =
            DependencyProperty.Register("PromptTextForeground",
                typeof(Brush), typeof(SearchTextBox));


        /// <summary>
        /// 水印文本颜色
        /// </summary>
        public Brush PromptTextForeground
        {
            get => (Brush)GetValue(PromptTextForegroundProperty);
            set => SetValue(PromptTextForegroundProperty, value);
        }


        /// <summary>
        /// Typed as object, so nothing is checked when it is set; whatever the template binds it to
        /// decides which values work.
        /// </summary>
        public static readonly DependencyProperty PathDataProperty =
            DependencyProperty.Register("PathData",
                typeof(object), typeof(SearchTextBox));


        /// <summary>
        /// 路径数据样式
        /// </summary>
        public object PathData
        {
            get => (object)GetValue(PathDataProperty);
            set => SetValue(PathDataProperty, value);
        }


        /// <summary>
        /// NaN is WPF's auto size, so if the template binds this to the icon's Width, leaving it
        /// unset lets the icon size itself.
        /// </summary>
        public static readonly DependencyProperty PathWidthProperty =
            DependencyProperty.Register("PathWidth",
                typeof(double), typeof(SearchTextBox),
                    new FrameworkPropertyMetadata(double.NaN));


        /// <summary>
        /// 路径宽度
        /// </summary>
        public double PathWidth
        {
            get => (double)GetValue(PathWidthProperty);
            set => SetValue(PathWidthProperty, value);
        }


        /// <summary>
        /// Same NaN default and auto-size meaning as PathWidth.
        /// </summary>
        public static readonly DependencyProperty PathHeightProperty =
            DependencyProperty.Register("PathHeight",
                typeof(double), typeof(SearchTextBox),
                    new FrameworkPropertyMetadata(double.NaN));


        /// <summary>
        /// 路径高度
        /// </summary>
        public double PathHeight
        {
            get => (double)GetValue(PathHeightProperty);
            set => SetValue(PathHeightProperty, value);
        }


        /// <summary>
        /// Normal icon brush; the MouseLeave handlers write it back to Stroke and Fill, but nothing
        /// applies it before the first hover, so the initial look comes from the template.
        /// </summary>
        public static readonly DependencyProperty PathBrushProperty =
            DependencyProperty.Register("PathBrush",
                typeof(Brush), typeof(SearchTextBox));


        /// <summary>
        /// 路径画刷
        /// </summary>
        public Brush PathBrush
        {
            get => (Brush)GetValue(PathBrushProperty);
            set => SetValue(PathBrushProperty, value);
        }


        /// <summary>
        /// Written to both Stroke and Fill of the icon whose area the pointer is moving over.
        /// </summary>
        public static readonly DependencyProperty PathMouseOverBrushProperty =
             DependencyProperty.Register("PathMouseOverBrush",
                 typeof(Brush), typeof(SearchTextBox));


        /// <summary>
        /// 鼠标悬停时的路径画刷
        /// </summary>
        public Brush PathMouseOverBrush
        {
            get => (Brush)GetValue(PathMouseOverBrushProperty);
            set => SetValue(PathMouseOverBrushProperty, value);
        }


        /// <summary>
        /// Uniform keeps the icon's aspect ratio when it scales.
        /// </summary>
        public static readonly DependencyProperty PathStretchProperty =
            DependencyProperty.Register("PathStretch",
                typeof(Stretch), typeof(SearchTextBox),
                    new FrameworkPropertyMetadata(Stretch.Uniform));


        /// <summary>
        /// 路径伸展度
        /// </summary>
        public Stretch PathStretch
        {
            get => (Stretch)GetValue(PathStretchProperty);
            set => SetValue(PathStretchProperty, value);
        }


        public static readonly DependencyProperty PathMarginProperty =
              DependencyProperty.Register("PathMargin",
                  typeof(Thickness), typeof(SearchTextBox));


        /// <summary>
        /// 路径外边距
        /// </summary>
        public Thickness PathMargin
        {
            get => (Thickness)GetValue(PathMarginProperty);
            set => SetValue(PathMarginProperty, value);
        }


        /// <summary>
        /// No metadata, so the default is 0.0.
        /// </summary>
        public static readonly DependencyProperty PathStrokeThicknessProperty =
            DependencyProperty.Register("PathStrokeThickness",
              typeof(double), typeof(SearchTextBox));


        /// <summary>
        /// 轮廓描边厚度
        /// </summary>
        public double PathStrokeThickness
        {
            get => (double)GetValue(PathStrokeThicknessProperty);
            set => SetValue(PathStrokeThicknessProperty, value);
        }


        /// <summary>
        /// Bubble routing lets ancestors handle StartSearch without subscribing on this control
        /// directly.
        /// </summary>
        public static readonly RoutedEvent StartSearchEvent =
                       EventManager.RegisterRoutedEvent("StartSearch",
                           RoutingStrategy.Bubble,
                           typeof(RoutedEventHandler), typeof(SearchTextBox));

        /// <summary>
        /// Wrapper so XAML and code can attach handlers with normal event syntax while the handlers
        /// live in the element's routed-event store.
        /// </summary>
        public event RoutedEventHandler StartSearch
        {
            add => AddHandler(StartSearchEvent, value);

            remove => RemoveHandler(StartSearchEvent, value);
        }

        /// <summary>
        /// 模板中的水印文本
        /// </summary>
        private TextBlock PART_SearchTextBox;


        /// <summary>
        /// 模板中的清除按钮容器
        /// </summary>
        private Grid PART_PromptTextBox;


        /// <summary>
        /// 模板中的搜索图标
        /// </summary>
        private Path PART_SearchPath1;


        /// <summary>
        /// 模板中的清除图标
        /// </summary>
        private Path PART_SearchPath2;

        /// <summary>
        /// 重写模板应用事件
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call builds the template first, so GetTemplateChild can find the named
            // parts.
            base.OnApplyTemplate();

            //从模板中获得名称为PART_SearchPath1的Path对象
            var searchPath1 = GetTemplateChild("PART_SearchPath1") as Path;
            // A missing or differently typed part leaves the field unchanged, and the hover
            // handlers check it for null before use.
            if (searchPath1 != null)
                PART_SearchPath1 = searchPath1;

            //从模板中获得名称为PART_SearchPath2对象的Path对象
            var searchPath2 = GetTemplateChild("PART_SearchPath2") as Path;
            if (searchPath2 != null)
                PART_SearchPath2 = searchPath2;

            //从模板中获得名称为PART_SearchGrid的Grid对象
            var searchGrid = GetTemplateChild("PART_SearchGrid") as Grid;

            // The search Grid itself is not kept; its lambdas capture this control and read the
            // icon field when each event fires.
            if (searchGrid != null)
            {
                //为搜索区域设置MouseLeftButtonUp事件
                searchGrid.MouseLeftButtonUp += (e, i) =>
                {
                        //引发StartSearch这个RoutedEvent事件
                        RaiseEvent(new RoutedEventArgs(StartSearchEvent, Text));
                };

                //为搜索区域设置MouseMove事件
                searchGrid.MouseMove += (e, i) =>
                {
                    // With no search icon part, hovering the search area changes nothing.
                    if (PART_SearchPath1 == null) return;
                    // MouseMove fires repeatedly while the pointer moves, so the same brush is
                    // reassigned each time, which looks the same as setting it once on entry.
                    PART_SearchPath1.Stroke = PathMouseOverBrush;
                    PART_SearchPath1.Fill = PathMouseOverBrush;
                };

                //为搜索区域设置MouseLeave事件
                searchGrid.MouseLeave += (e, i) =>
                {
                    if (PART_SearchPath1 == null) return;
                    // Leaving restores the normal brush, undoing the hover colour.
                    PART_SearchPath1.Stroke = PathBrush;
                    PART_SearchPath1.Fill = PathBrush;
                };
            }

            //从模板中获得名称为PART_PromptTextBox的Grid对象
            var promptGrid = GetTemplateChild("PART_PromptTextBox") as Grid;

            // Without this Grid there is no clear action, and SetPromptText skips the clear-area
            // update.
            if (promptGrid != null)
            {
                //为PART_PromptTextBox设置MouseLeftButtonUp事件，清空文本
                promptGrid.MouseLeftButtonUp += (e, i) => { Text = ""; };

                //为PART_PromptTextBox设置MouseMove事件
                promptGrid.MouseMove += (e, i) =>
                {
                    // Same null guard as the search icon: no clear icon part means no hover colour
                    // change.
                    if (PART_SearchPath2 == null) return;
                    PART_SearchPath2.Stroke = PathMouseOverBrush;
                    PART_SearchPath2.Fill = PathMouseOverBrush;
                };

                //为PART_PromptTextBox设置MouseLeave事件
                promptGrid.MouseLeave += (e, i) =>
                {
                    if (PART_SearchPath2 == null) return;
                    PART_SearchPath2.Stroke = PathBrush;
                    PART_SearchPath2.Fill = PathBrush;
                };

                // Stored after its handlers are attached, so the SetPromptText call at the end of
                // this method can set its visibility.
                PART_PromptTextBox = promptGrid;
            }

            //从模板中获得名称为PART_SearchTextBox的TextBlock对象
            var searchTextBlock = GetTemplateChild("PART_SearchTextBox") as TextBlock;
            // The watermark is hidden while the box has keyboard focus or holds text, so an empty
            // focused box shows neither watermark nor clear area.
            if (searchTextBlock != null)
                PART_SearchTextBox = searchTextBlock;

            //调用SetPromptText方法来设置水印文本
            SetPromptText();
        }

        /// <summary>
        /// 设置搜索框的水印和清除按钮是否可见
        /// </summary>
        private void SetPromptText()
        {

            //判断是否包含名称为PART_SearchTextBox的TextBlock对象
            if (PART_SearchTextBox != null)
                PART_SearchTextBox.Visibility =
                    IsKeyboardFocused || !string.IsNullOrEmpty(Text)
                        ? Visibility.Collapsed
                        : Visibility.Visible;

            //判断是否包含名称为PART_PromptTextBox的Grid对象
            if (PART_PromptTextBox == null) return;
            var targetContainer = PART_PromptTextBox;
            var isTextEmpty = string.IsNullOrEmpty(Text);
            // The clear area shows only when there is text to clear, whatever the focus: Text ""
            // gives Collapsed, Text "abc" gives Visible.
            var visibility = isTextEmpty
                ? Visibility.Collapsed
                : Visibility.Visible;
            targetContainer.Visibility = visibility;
        }

        /// <summary>
        /// 在文本被改变时重写
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // The base call raises TextChanged for subscribers before the visibility refresh.
            base.OnTextChanged(e);

            // After the clear area sets Text to "", this call collapses the clear area again and
            // shows the watermark if the box is not focused.
            SetPromptText();
        }

        /// <summary>
        /// 在输入焦点被移到这个控件时重写
        /// </summary>
        /// <param name="e"></param>
        protected override void OnIsKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusedChanged(e);

            // Gaining focus hides the watermark even when Text is empty; losing focus with empty
            // Text shows it again.
            SetPromptText();
        }

        /// <summary>
        /// 清理错误提示
        /// </summary>
        public void ClearErrorTip()
        {
            // Null when Text has no binding, in which case nothing is cleared.
            var expression = GetBindingExpression(TextProperty);
            // Removes the validation errors held on the Text binding, so the control stops
            // reporting them until the next validation run marks it invalid again.
            if (expression != null)
                Validation.ClearInvalid(expression);
        }

    }
}
