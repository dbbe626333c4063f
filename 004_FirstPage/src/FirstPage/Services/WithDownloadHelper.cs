namespace FirstPage
{
    public static class WithDownloadHelper
    {
        /// <summary>
        /// Parameters of the "DownloadFileList" command: the share link, its password and the folder to list.
        /// </summary>
        public class DownloadFileListParamHelper
        {
            public string LanZouUrl { get; set; }
            public string PassWord { get; set; }
            public string ResPath { get; set; }
        }
    }
}
