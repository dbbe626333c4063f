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
        /// 下载 url 到 localPath（目录不存在时创建），失败时记日志并返回 false
        /// </summary>
        public static bool DownloadFile(string url, string localPath)
        {
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(localPath)));
                using (var client = new System.Net.WebClient())
                    client.DownloadFile(url, localPath);
                return true;
            }
            catch (System.Exception e)
            {
                GlobalInfo.Log.Warn("下载文件失败：" + url, e);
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
        /// 把文件或文件夹移到回收站（不弹确认框、不显示错误）；不存在时不处理
        /// </summary>
        public static void DeleteToRecycleBin(string path)
        {
            if (!System.IO.File.Exists(path) && !System.IO.Directory.Exists(path))
                return;
            var op = new ShFileOpStruct { wFunc = 0x0003, pFrom = path + "\0\0", fFlags = 0x0040 | 0x0010 | 0x0400 | 0x0004 };
            SHFileOperation(ref op);
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private struct ShFileOpStruct
        {
            public System.IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public System.IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int SHFileOperation(ref ShFileOpStruct lpFileOp);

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
