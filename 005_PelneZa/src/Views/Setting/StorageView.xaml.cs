using System.Windows.Controls;

namespace PelneZa.Views.Setting
{
    public partial class StorageView : UserControl
    {

        /// <summary>
        /// This field is never assigned here, so it stays null.
        /// </summary>
        private static StorageView _Instance = null;
        public StorageView()
        {
            // Only loads the XAML-defined storage settings layout.
            InitializeComponent();
        }
    }
}
