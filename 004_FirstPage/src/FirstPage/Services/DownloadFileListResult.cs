using System.Collections.Generic;

namespace FirstPage
{
    /// <summary>
    /// A share's file listing, as the client command and the HTTP fallback return it.
    /// </summary>
    public class DownloadFileListResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public List<DownloadFileListItem> Info { get; set; } = new List<DownloadFileListItem>();
    }

    public class DownloadFileListItem
    {
        public string Name { get; set; }
        public string Size { get; set; }
        public string Path { get; set; }
        public string ParentPath { get; set; }
        public string UpdateTime { get; set; }
        public bool IsFolder { get; set; }
    }
}
