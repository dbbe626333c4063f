using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MImageWaterfallView.Tools;

namespace MImageWaterfallView.Controls
{
    /// <summary>
    ///     Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
    ///     Step 1a) Using this custom control in a XAML file that exists in the current project.
    ///     Add this XmlNamespace attribute to the root element of the markup file where it is 
    ///     to be used:
    ///     xmlns:MyNamespace="clr-namespace:MImageWaterfallView.Controls"
    ///     Step 1b) Using this custom control in a XAML file that exists in a different project.
    ///     Add this XmlNamespace attribute to the root element of the markup file where it is 
    ///     to be used:
    ///     xmlns:MyNamespace="clr-namespace:MImageWaterfallView.Controls;assembly=MImageWaterfallView"
    ///     You will also need to add a project reference from the project where the XAML file lives
    ///     to this project and Rebuild to avoid compilation errors:
    ///     Right click on the target project in the Solution Explorer and
    ///     "Add Reference"->"Projects"->[Browse to and select this project]
    ///     Step 2)
    ///     Go ahead and use your control in the XAML file.
    ///     <MyNamespace:MUllayoutExpand/>
    /// </summary>
    [TemplatePart(Name = "PART_trans2", Type = typeof(TranslateTransform))]
    [TemplatePart(Name = "PART_grid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_trans1", Type = typeof(TranslateTransform))]
    [TemplatePart(Name = "PART_ccTop", Type = typeof(ContentControl))]
    public class MUllayoutExpand : ContentControl
    {
        private bool IsExpand;

        /// <summary>
        /// Top滑动的斜率
        /// </summary>
        private int SlipRatio = 1;

        private Grid grid;

        /// <summary>
        ///     Top 移动动画.
        /// </summary>
        private TranslateTransform _translateTransform;

        /// <summary>
        ///     downList 移动动画.
        /// </summary>
        private TranslateTransform _listTranslateTransform;

        private ContentControl ccTop;

        #region 附加属性

        public static readonly DependencyProperty TopContentProperty =
           DependencyProperty.Register("TopContent", typeof(UIElement), typeof(MUllayoutExpand), new PropertyMetadata());

        public static readonly DependencyProperty DownContentProperty =
           DependencyProperty.Register("DownContent", typeof(UIElement), typeof(MUllayoutExpand), new PropertyMetadata());

        public static readonly DependencyProperty TopMinHeightProperty =
           DependencyProperty.Register("TopMinHeight", typeof(int), typeof(MUllayoutExpand), new PropertyMetadata(230));

        #endregion

        #region Construct 构造

        static MUllayoutExpand() => DefaultStyleKeyProperty.OverrideMetadata(typeof(MUllayoutExpand), new FrameworkPropertyMetadata(typeof(MUllayoutExpand)));

        public MUllayoutExpand()
        {
            this.Loaded += MUllayoutExpand_Loaded;
        }

        private void MUllayoutExpand_Loaded(object sender, RoutedEventArgs e)
        {
            grid = this.Template.FindName("PART_grid", this) as Grid;
            ccTop = this.Template.FindName("PART_ccTop", this) as ContentControl;
            _listTranslateTransform = this.Template.FindName("PART_trans2", this) as TranslateTransform;
            _translateTransform = this.Template.FindName("PART_trans1", this) as TranslateTransform;

            // A change in header height reruns the layout with zero delta so both offsets get
            // clamped again.
            ccTop.SizeChanged += Cc_SizeChanged;

            grid.MouseWheel += SizeChanged_MouseWheel;
            // The list starts directly below the header at its full height.
            _listTranslateTransform.Y = TopHeight;
        }


        private void Cc_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ViewAction(0);
        }

        private void SizeChanged_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // ViewAction returns 1 when the event must keep going to the list and 0 when the
            // header consumed it.
            if (ViewAction(e.Delta) == 1)
                return;
            e.Handled = true;
        }


        #endregion

        #region Opinion 意见

        /// <summary>
        /// 滚轮动作
        /// </summary>
        private int ViewAction(int delta)
        {
            // Ignore wheel input while a partial slide is still running.
            if (IsExpand)
                return 0;

            var listBox = MImageHelper.GetVisualChild<ListBox>(DownContent);

            // SlipRatio scales wheel delta into header movement; a negative delta moves the header
            // up.
            var transist_top = SlipRatio * delta + _translateTransform.Y;  //TOP滑动转换值

            if (transist_top <= -TopHeight)
            {
                // Header reaches or passes fully hidden: snap it to -TopHeight and the list to 0,
                // then turn on wheel scrolling inside the list. With TopHeight 200, Y -100 and
                // delta -120 gives -220, so this branch runs.
                Animition_Transform(-TopHeight, 0, delegate
                {
                    if (listBox != null)
                        MImageSmoothView.SetIsWheelEnable(listBox, true);
                });
                // Returning 1 leaves the wheel event unhandled, so it still reaches the list; 0
                // makes the caller mark it handled.
                return 1;
            }

            // Header pushed below its rest position: snap back to Y 0, put the list back at
            // TopHeight and turn list scrolling off.
            if (transist_top > 0)
            {
                Animition_Transform(0, TopHeight, delegate
                {
                    if (listBox != null)
                        MImageSmoothView.SetIsWheelEnable(listBox, false);
                });
                return 1;
            }

            // Without a ListBox in DownContent, the partial slide is never done.
            if (listBox == null)
                return 1;

            // While the list scrolls on its own, the header stays where it is and the list gets
            // the wheel.
            if (MImageSmoothView.GetIsWheelEnable(listBox))
                return 1;

            // Blocks further wheel steps until this animation completes and its Completed handler
            // clears the flag.
            IsExpand = true;
            // The list is offset by TopHeight from the header so it stays right below it; Y -50
            // with TopHeight 200 puts the list at 150.
            Animition_Transform(transist_top, TopHeight + transist_top);
            return 0;
        }

        private void Animition_Transform(double yOffset1, double yOffset2, Action end = null)
        {
            DoubleAnimation topAnim = new DoubleAnimation(yOffset1, new Duration(TimeSpan.FromMilliseconds(400)));

            // Completed resets the busy flag and runs the end action on the UI thread, since list
            // wheel state is set there.
            topAnim.Completed += (sender, e) =>
            {
                var dispatcher = this.Dispatcher;
                Task.Run(() =>
                {
                    dispatcher.Invoke(() =>
                    {
                        IsExpand = false;
                        end?.Invoke();
                    });
                });
            };

            // The same animation object starts both moves: the header goes to yOffset1, then To is
            // changed so the list goes to yOffset2. Compose lets a new wheel step pick up from the
            // current animated value.
            _translateTransform.BeginAnimation(TranslateTransform.YProperty, topAnim, HandoffBehavior.Compose);
            topAnim.To = yOffset2;
            _listTranslateTransform.BeginAnimation(TranslateTransform.YProperty, topAnim, HandoffBehavior.Compose);
        }

        #endregion

        #region Properties 属性


        public UIElement TopContent
        {
            get { return (UIElement)GetValue(TopContentProperty); }
            set { SetValue(TopContentProperty, value); }
        }


        public UIElement DownContent
        {
            get { return (UIElement)GetValue(DownContentProperty); }
            set { SetValue(DownContentProperty, value); }
        }

        /// <summary>
        /// 顶部高度
        /// </summary>
        public double TopHeight
        {
            // Reads the header part found on Loaded, so it is only usable after the template has
            // loaded.
            get { return ccTop.ActualHeight; }

            set
            {
                ViewAction(0);
            }
        }

        /// <summary>
        /// Top最小的高度
        /// </summary>
        public int TopMinHeight
        {
            get { return (int)GetValue(TopMinHeightProperty); }
            set { SetValue(TopMinHeightProperty, value); }
        }

        #endregion
    }
}
