namespace PelneZa
{
    public static class FileUtil
    {
        /// <summary>
        /// 删除目录；ignoreError 时出错只记日志，返回是否已删除
        /// </summary>
        public static bool TryDeleteDirectory(string dir, bool recursive, bool ignoreError)
        {
            try
            {
                if (System.IO.Directory.Exists(dir))
                    System.IO.Directory.Delete(dir, recursive);
                return true;
            }
            catch (System.Exception e) when (ignoreError)
            {
                GlobalInfo.Log.Warn("删除目录失败：" + dir, e);
                return false;
            }
        }

        /// <summary>
        /// 删除文件；force 时先去掉只读属性；ignoreError 时出错只记日志，返回是否已删除
        /// </summary>
        public static bool TryDeleteFile(string file, bool force, bool ignoreError)
        {
            try
            {
                if (System.IO.File.Exists(file))
                {
                    if (force)
                        System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(file);
                }
                return true;
            }
            catch (System.Exception e) when (ignoreError)
            {
                GlobalInfo.Log.Warn("删除文件失败：" + file, e);
                return false;
            }
        }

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
