using System.Collections.Concurrent;

namespace FirstPage
{
    /// <summary>
    /// Resources downloaded in this run: resource id (as text) to the folder it was saved in.
    /// </summary>
    public static class LleUtil
    {
        public static ConcurrentDictionary<string, string> idStrLst { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Records a download 011 reports complete: its id and the folder 011 saved it in (SavePath).
        /// </summary>
        public static void Add(DownloadManagement.BlockHelper.ServerDownloadFile file)
        {
            if (file == null || string.IsNullOrEmpty(file.SavePath))
                return;
            idStrLst[file.Id.ToString()] = file.SavePath;
        }
    }
}
