using System.Windows;

namespace PelneZa.Controls
{
    public partial class AirspacePanel
    {
        public static readonly DependencyProperty FixAirspaceProperty = DependencyProperty.Register(
            "FixAirspace", typeof(bool), typeof(AirspacePanel), new FrameworkPropertyMetadata(false, FixAirspaceProperty_PropertyChanged));
    }
}
