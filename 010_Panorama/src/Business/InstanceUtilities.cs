using System.Windows.Controls;

namespace Panorama.Business
{
    /// <summary>
    /// The module's main view, kept for code that needs to reach it.
    /// </summary>
    public static class InstanceUtilities
    {
        public static UserControl MainWindow { get; set; }
    }
}
