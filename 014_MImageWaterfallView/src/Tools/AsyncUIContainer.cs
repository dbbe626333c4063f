using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace MImageWaterfallView.Tools
{
    /// <summary>
    /// Hosts child elements that live on their own UI thread: <see cref="Children"/> may only be
    /// changed through <see cref="UIDispatcher"/>, and the children are shown in this element
    /// through a HostVisual.
    /// </summary>
    public class AsyncUIContainer : FrameworkElement
    {
        private readonly HostVisual _hostVisual = new HostVisual();
        private Grid _root;

        public Dispatcher UIDispatcher { get; private set; }

        public UIElementCollection Children => _root.Children;

        public AsyncUIContainer()
        {
            AddVisualChild(_hostVisual);
            using (var ready = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    _root = new Grid();
                    new VisualTarget(_hostVisual).RootVisual = _root;
                    UIDispatcher = Dispatcher.CurrentDispatcher;
                    ready.Set();
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                ready.Wait();
            }
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _hostVisual;

        protected override Size ArrangeOverride(Size finalSize)
        {
            UIDispatcher.BeginInvoke(new System.Action(() =>
            {
                _root.Measure(finalSize);
                _root.Arrange(new Rect(finalSize));
            }));
            return finalSize;
        }
    }
}
