namespace PelneZa
{
    public static class FileUtil
    {
        /// <summary>
        /// 选择文件夹；选定时 path 为所选目录并返回 true
        /// </summary>
        public static bool SelectFolder(string title, ref string path)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = title, SelectedPath = path ?? "" })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                path = dialog.SelectedPath;
                return true;
            }
        }
    }
}
