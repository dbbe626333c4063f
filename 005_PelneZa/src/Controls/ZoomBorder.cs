using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelneZa.Controls
{
    /// <summary>
    /// 可缩放、拖动其内容的边框：滚轮缩放（以鼠标处为中心），左键拖动，<see cref="Reset"/> 复原
    /// </summary>
    public class ZoomBorder : Border
    {
        private UIElement _child;
        private Point _origin;
        private Point _start;

        public override UIElement Child
        {
            get => base.Child;
            set
            {
                if (value != null && value != Child)
                    Initialize(value);
                base.Child = value;
            }
        }

        private TranslateTransform GetTranslate(UIElement element) => (TranslateTransform)((TransformGroup)element.RenderTransform).Children.First(t => t is TranslateTransform);

        private ScaleTransform GetScale(UIElement element) => (ScaleTransform)((TransformGroup)element.RenderTransform).Children.First(t => t is ScaleTransform);

        private void Initialize(UIElement element)
        {
            _child = element;
            var group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new TranslateTransform());
            _child.RenderTransform = group;
            _child.RenderTransformOrigin = new Point(0.0, 0.0);
            MouseWheel += OnMouseWheel;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            MouseLeftButtonUp += OnMouseLeftButtonUp;
            MouseMove += OnMouseMove;
        }

        /// <summary>
        /// 复原缩放与位置
        /// </summary>
        public void Reset()
        {
            if (_child == null)
                return;
            var scale = GetScale(_child);
            scale.ScaleX = 1.0;
            scale.ScaleY = 1.0;
            var translate = GetTranslate(_child);
            translate.X = 0.0;
            translate.Y = 0.0;
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (_child == null)
                return;
            var scale = GetScale(_child);
            var translate = GetTranslate(_child);
            var zoom = e.Delta > 0 ? 0.2 : -0.2;
            if (e.Delta <= 0 && (scale.ScaleX < 0.4 || scale.ScaleY < 0.4))
                return;
            var relative = e.GetPosition(_child);
            var absoluteX = relative.X * scale.ScaleX + translate.X;
            var absoluteY = relative.Y * scale.ScaleY + translate.Y;
            scale.ScaleX += zoom;
            scale.ScaleY += zoom;
            translate.X = absoluteX - relative.X * scale.ScaleX;
            translate.Y = absoluteY - relative.Y * scale.ScaleY;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_child == null)
                return;
            var translate = GetTranslate(_child);
            _start = e.GetPosition(this);
            _origin = new Point(translate.X, translate.Y);
            Cursor = Cursors.Hand;
            _child.CaptureMouse();
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_child == null)
                return;
            _child.ReleaseMouseCapture();
            Cursor = Cursors.Arrow;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_child == null || !_child.IsMouseCaptured)
                return;
            var translate = GetTranslate(_child);
            var v = _start - e.GetPosition(this);
            translate.X = _origin.X - v.X;
            translate.Y = _origin.Y - v.Y;
        }
    }
}
