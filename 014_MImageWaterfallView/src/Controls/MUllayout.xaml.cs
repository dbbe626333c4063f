/*
 * Collapses and expands a top panel above a lower list as the mouse wheel turns, by animating two
 * TranslateTransforms whose targets keep topTransform.Y equal to TopHeight plus downTransform.Y.
 * The grid's wheel handler passes each delta to IosLayout, which picks between fully collapsing,
 * reopening, or sliding part way, and hands wheel control to the list's MImageSmoothView once the
 * panel is collapsed. isAnimating is set for partial slides and cleared on the dispatcher when an
 * animation completes; while it is set, wheel events are swallowed. ScrollToHome scrolls the list
 * to its start and, after a delay, re-runs the layout with a large upward delta so the panel
 * reopens when the list is at its top. Two attached properties let descendants keep the wheel to
 * themselves or get a bitmap cache.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MImageWaterfallView.Tools;
using Newtonsoft.Json;

namespace MImageWaterfallView.Controls
{
    /// <summary>
    /// MUllayout.xaml 的交互逻辑
    /// </summary>
    public partial class MUllayout : UserControl
    {
        /// <summary>
        /// 是否正在执行动画
        /// </summary>
        private bool isAnimating;

        /// <summary>
        /// 滚轮步长
        /// </summary>
        private int wheelStep = 10;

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
        /// The height is read from ccTop, and assigning it only re-runs IosLayout with zero delta,
        /// which re-targets both transforms from the current downTransform.Y.
        /// </summary>
        public double TopHeight
        {
            get { return this.ccTop.Height; }
            set { this.IosLayout(0); }
        }

        /// <summary>
        /// 设置高度最小化，一般指定下面内容的高度为设置的高度
        /// </summary>
        public int TopMinHeight
        {
            get { return (int)GetValue(TopMinHeightProperty); }
            set { SetValue(TopMinHeightProperty, value); }
        }

        /// <summary>
        /// 滚轮是否应用视口来折叠范围
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetSelfWheel(DependencyObject obj)
        {
            return (bool)obj.GetValue(SelfWheelProperty);
        }

        public static void SetSelfWheel(DependencyObject obj, bool value)
        {
            obj.SetValue(SelfWheelProperty, value);
        }

        /// <summary>
        /// 双缓冲
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetSetDoubleBuffer(DependencyObject obj)
        {
            return (bool)obj.GetValue(SetDoubleBufferProperty);
        }

        public static void SetSetDoubleBuffer(DependencyObject obj, bool value)
        {
            obj.SetValue(SetDoubleBufferProperty, value);
        }

        /// <summary>
        /// Change callback for SetDoubleBuffer: true gives the element a BitmapCache at scale 1
        /// with ClearType and pixel snapping, false removes its cache, and senders that are not
        /// UIElements are skipped.
        /// </summary>
        static void SetDoubleBuffer(object sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as UIElement;
            if (element == null)
                return;
            if (e.NewValue is bool v)
            {
                if (v)
                {
                    element.CacheMode = new BitmapCache()
                    {
                        EnableClearType = true,
                        RenderAtScale = 1,
                        SnapsToDevicePixels = true
                    };
                }
                else
                    element.CacheMode = null;
            }
        }

        // Using a DependencyProperty as the backing store for TopContent.  This enables animation, styling, binding, etc...

        public static readonly DependencyProperty TopContentProperty = DependencyProperty.Register("TopContent", typeof(UIElement), typeof(MUllayout), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for DownContent.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DownContentProperty = DependencyProperty.Register("DownContent", typeof(UIElement), typeof(MUllayout), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for TopMinHeight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TopMinHeightProperty = DependencyProperty.Register("TopMinHeight", typeof(int), typeof(MUllayout), new PropertyMetadata(230));
        

        // Using a DependencyProperty as the backing store for SelfWheel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelfWheelProperty = DependencyProperty.RegisterAttached("SelfWheel", typeof(bool), typeof(MUllayout), new PropertyMetadata(false));

        // Using a DependencyProperty as the backing store for SetDoubleBuffer.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SetDoubleBufferProperty = DependencyProperty.RegisterAttached("SetDoubleBuffer", typeof(bool), typeof(MUllayout), new PropertyMetadata(false, new PropertyChangedCallback(SetDoubleBuffer)));


        public MUllayout()
        {
            this.InitializeComponent();
            this.Loaded += (e, m) =>
            {
                // Wheel events over an element marked SelfWheel or inside an MGrid are left alone;
                // otherwise the event is marked handled only when IosLayout returns 0, so the list
                // does not scroll while the panel is sliding.
                this.grid.MouseWheel += (sender, args) =>
                {
                    var element = Mouse.DirectlyOver as UIElement;
                    if (GetSelfWheel(element))
                        return;
                    if (MImageHelper.GetVisualParent<MGrid>(element) != null)
                        return;
                    if (this.IosLayout(args.Delta) == 1)
                        return;
                    args.Handled = true;
                };
                this.ccTop.SizeChanged += (sender, args) =>
                {
                    this.IosLayout(0);
                };
                // Starts in the expanded state, where downTransform.Y is 0 and topTransform.Y is
                // TopHeight.
                this.topTransform.Y = this.TopHeight;
            };
        }

        /// <summary>
        /// Returns 1 to let the wheel event pass on and 0 to consume it.
        /// </summary>
        private int IosLayout(int delta)
        {
            if (this.isAnimating)
                return 0;
            var listBox = MImageHelper.GetVisualChild<ListBox>(this.DownContent);
            // Example: TopHeight 230, downTransform.Y 0, delta -120 gives -1200, which is at or
            // below -230, so the panel collapses fully.
            double offset = this.wheelStep * delta + this.downTransform.Y;
            if (offset <= -this.TopHeight)
            {
                // Once collapsed, the list gets its own wheel back through SetIsWheelEnable.
                this.Animate(-this.TopHeight, 0, () =>
                {
                    if (listBox != null)
                        MImageSmoothView.SetIsWheelEnable(listBox, true);
                });
                return 1;
            }
            // A positive offset means the wheel moved up past the expanded position; the list
            // scrolls up first, and the panel reopens only once its VerticalOffset reaches 0.
            if (offset > 0)
            {
                if (listBox is null)
                    return 1;
                var smoothView = MImageHelper.GetVisualChild<MImageSmoothView>(listBox);
                if (smoothView != null)
                {
                    smoothView.MouseWheelUp();
                    if (smoothView.VerticalOffset == 0)
                    {
                        this.Animate(0, this.TopHeight, () => { });
                        return 1;
                    }
                    return 1;
                }
                return 1;
            }
            // Reached by a zero-delta relayout while expanded; re-targets both transforms to the
            // expanded positions.
            if (offset == 0)
            {
                this.Animate(offset, this.TopHeight + offset);
                return 1;
            }
            if (listBox is null)
                return 1;
            // After a full collapse has enabled the list's wheel, partial slides are skipped and
            // the list scrolls instead.
            if (MImageSmoothView.GetIsWheelEnable(listBox))
                return 1;
            // Example: delta -10 with downTransform.Y 0 and TopHeight 230 gives offset -100, so
            // downTransform goes to -100 and topTransform to 130.
            this.isAnimating = true;
            this.Animate(offset, this.TopHeight + offset);
            return 0;
        }

        public void ScrollToHome()
        {
            if (this.DownContent != null)
            {
                var com = MImageWaterfallView.Tools.MImageHelper.GetVisualChild<MImageSmoothView>(this.DownContent);
                com?.ScrollToHome();
            }
            // The wait gives the list's own scroll to its start time to settle before the layout
            // runs.
            Task.Run(() => this.ScrollToHomeAsync());
        }

        private async Task ScrollToHomeAsync()
        {
            await Task.Delay(350);
            // iosLayout passes TopHeight as the delta, so with TopHeight 230 and downTransform.Y
            // -230 the offset is 2070, which takes the reopening branch.
            await this.Dispatcher.InvokeAsync(this.iosLayout);
        }

        /// <summary>
        /// The same animation object drives both transforms: first to downTo for the header, then To is
        /// set to topTo for the list. Compose hands off from any running slide instead of snapping.
        /// </summary>
        private void Animate(double downTo, double topTo, Action completed = null)
        {
            var animation = new DoubleAnimation();
            animation.To = downTo;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            // The completion is posted to the dispatcher so that isAnimating is cleared and the
            // callback runs on the UI thread.
            animation.Completed += (sender, args) =>
            {
                //将标记设置为可以滚动
                var uiC = this.Dispatcher;
                Task.Run(() => uiC.InvokeAsync(() =>
                {
                    this.isAnimating = false;
                    completed?.Invoke();
                }));
            };

            this.downTransform.BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.Compose);
            animation.To = topTo;
            this.topTransform.BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.Compose);
        }

        private void iosLayout()
        {
            this.IosLayout((int)this.TopHeight);
        }
    }
}
