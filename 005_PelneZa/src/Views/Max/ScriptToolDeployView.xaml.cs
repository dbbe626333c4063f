using System.Windows.Controls;

namespace PelneZa.Views.Max
{
    /// <summary>
    /// ScriptToolDeployView.xaml 的交互逻辑
    /// </summary>
    public partial class ScriptToolDeployView : UserControl                       
    {
        /// <summary>
        /// Code-behind only loads the XAML for the script-tool deployment prompt.
        /// </summary>
        public ScriptToolDeployView()
        {
            InitializeComponent();
        }
    }
}
