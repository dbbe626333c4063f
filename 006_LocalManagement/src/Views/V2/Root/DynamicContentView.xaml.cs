/*
 * Code-behind for the dynamic list view. Its only logic is the constructor, which loads the paired
 * XAML and wires up the named elements and handlers declared there.
 */
using System.IO;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Button = System.Windows.Controls.Button;
using Path = System.IO.Path;
using ScrollChangedEventArgs = System.Windows.Controls.ScrollChangedEventArgs;
using UserControl = System.Windows.Controls.UserControl;

namespace LocalManagement.Views.V2.Root
{
    /// <summary>
    /// 【 动态列表 】XAML
    /// </summary>
    public partial class DynamicContentView : UserControl
    {
        public DynamicContentView()
        {
            // Named XAML elements stay null until this call completes, so any later setup must
            // come after it.
            InitializeComponent();
        }

    }
}
