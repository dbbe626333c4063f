// Stand-in for ControlzEx's window chrome behaviour (not served): only the ResizeBorderThickness property,
// whose default value 005's SurfaceWindow copies.
using System.Windows;

namespace ControlzEx.Behaviors
{
    public class WindowChromeBehavior : DependencyObject
    {
        public static readonly DependencyProperty ResizeBorderThicknessProperty = DependencyProperty.Register(
            nameof(ResizeBorderThickness), typeof(Thickness), typeof(WindowChromeBehavior), new PropertyMetadata(new Thickness(0)));

        public Thickness ResizeBorderThickness
        {
            get => (Thickness)GetValue(ResizeBorderThicknessProperty);
            set => SetValue(ResizeBorderThicknessProperty, value);
        }
    }
}
