using System.Windows;
using System.Windows.Controls.Primitives;

namespace PelneZa.Controls
{
    /// <summary>
    /// 弹出框的位置
    /// </summary>
    public enum PopupPlacementType
    {
        Bottom,
        Top,
        Left,
        Right
    }

    /// <summary>
    /// 贴在目标控件旁的弹出框
    /// </summary>
    public class PopupEx : Popup
    {
        public static readonly DependencyProperty TargetControlProperty =
            DependencyProperty.Register(nameof(TargetControl), typeof(UIElement), typeof(PopupEx), new PropertyMetadata(null, OnPlacementChanged));

        public static readonly DependencyProperty PlacementTypeProperty =
            DependencyProperty.Register(nameof(PlacementType), typeof(PopupPlacementType), typeof(PopupEx), new PropertyMetadata(PopupPlacementType.Bottom, OnPlacementChanged));

        public UIElement TargetControl
        {
            get => (UIElement)GetValue(TargetControlProperty);
            set => SetValue(TargetControlProperty, value);
        }

        public PopupPlacementType PlacementType
        {
            get => (PopupPlacementType)GetValue(PlacementTypeProperty);
            set => SetValue(PlacementTypeProperty, value);
        }

        private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var popup = (PopupEx)d;
            popup.PlacementTarget = popup.TargetControl;
            switch (popup.PlacementType)
            {
                case PopupPlacementType.Top: popup.Placement = PlacementMode.Top; break;
                case PopupPlacementType.Left: popup.Placement = PlacementMode.Left; break;
                case PopupPlacementType.Right: popup.Placement = PlacementMode.Right; break;
                default: popup.Placement = PlacementMode.Bottom; break;
            }
        }
    }
}
