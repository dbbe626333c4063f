/*
 * A WPF user control for drag-and-drop feedback. It exposes an icon geometry, an operation label
 * and a main text as dependency properties, so callers and bindings can set them. The constructor
 * loads the control's markup. None of the three registrations gives a default value, so each
 * property reads null until it is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LocalManagement.Utils.DragDropUtils
{
    using Geometry = System.Windows.Media.Geometry;
    /// <summary>
    /// GeneralDropFeedbackView.xaml 的交互逻辑
    /// </summary>
    public partial class GeneralDropFeedbackView : UserControl
    {
        public GeneralDropFeedbackView()
        {
            InitializeComponent();
        }

        public Geometry DropFeedbackIcon
        {
            // The getter casts the stored value, so it reads null when the property was never
            // assigned.
            get { return (Geometry)GetValue(DropFeedbackIconProperty); }
            set { SetValue(DropFeedbackIconProperty, value); }
        }

        /// <summary>
        /// The registered name matches the CLR property name, so XAML and bindings resolve to this
        /// same property.
        /// </summary>
        public static readonly DependencyProperty DropFeedbackIconProperty =
            DependencyProperty.Register("DropFeedbackIcon", typeof(Geometry), typeof(GeneralDropFeedbackView));


        public string DropFeedbackOperationText
        {
            get { return (string)GetValue(DropFeedbackOperationTextProperty); }
            set { SetValue(DropFeedbackOperationTextProperty, value); }
        }

        public static readonly DependencyProperty DropFeedbackOperationTextProperty =
            DependencyProperty.Register("DropFeedbackOperationText", typeof(string), typeof(GeneralDropFeedbackView));

        public string DropFeedbackText
        {
            get { return (string)GetValue(DropFeedbackTextProperty); }
            set { SetValue(DropFeedbackTextProperty, value); }
        }

        public static readonly DependencyProperty DropFeedbackTextProperty =
            DependencyProperty.Register("DropFeedbackText", typeof(string), typeof(GeneralDropFeedbackView));
    }
}
