/*
 * Code-behind for a view that only builds its markup-defined controls, adding no behaviour of its
 * own.
 */
using System.Runtime.CompilerServices;

namespace OnlineManagement.Views
{
    /// <summary>
    /// ModelClassThreeView.xaml 的交互逻辑
    /// </summary>
    public partial class ModelClassThreeView
    {
        public ModelClassThreeView()
        {
            // Creates the controls declared in the markup; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
