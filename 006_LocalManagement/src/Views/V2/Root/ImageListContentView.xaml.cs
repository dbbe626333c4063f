/*
 * Code-behind for the explore view. Its constructor only calls InitializeComponent, which loads
 * the paired XAML and connects its named elements and any event handlers declared there.
 */
using System.Transactions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace LocalManagement.Views.V2.Root
{
    /// <summary>
    /// 【 探索 】XAML
    /// </summary>
    public partial class ImageListContentView : UserControl
    {
        public ImageListContentView()
        {
            InitializeComponent();
        }


    }
}
