// Stand-in for Ookii.Dialogs.Wpf's folder dialog (not served): shows WinForms' FolderBrowserDialog.
namespace Ookii.Dialogs.Wpf
{
    public class VistaFolderBrowserDialog
    {
        public string Description { get; set; }
        public bool ShowNewFolderButton { get; set; } = true;
        public string SelectedPath { get; set; }

        /// <summary>true when a folder was chosen, false when cancelled.</summary>
        public bool? ShowDialog()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = Description, ShowNewFolderButton = ShowNewFolderButton, SelectedPath = SelectedPath ?? "" })
            {
                var ok = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                if (ok)
                    SelectedPath = dialog.SelectedPath;
                return ok;
            }
        }
    }
}
