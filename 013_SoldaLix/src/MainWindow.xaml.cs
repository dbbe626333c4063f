using System.Windows;

namespace SoldaLix
{
    public partial class MainWindow : Window
    {
    }
}
