using System.Windows.Controls;

namespace PelneZa.Controls
{
    public partial class Stars
    {
        private int _starCount;
        private Grid _backgroundGrid;
        private StackPanel _normalStarPanel;
    }
}
