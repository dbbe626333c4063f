/*
 * Stores pairs of local and server paths for files to upload, grouped into scene and asset lists;
 * the classes only hold data.
 */
using System.Collections.Generic;

namespace CloudRenderWindows.Transfer
{
    public class UploadFileInfos
    {
        /// <summary>
        /// Neither list has an initializer, so both stay null until assigned.
        /// </summary>
        public List<UploadFileInfo> scene { get; set; }
        public List<UploadFileInfo> asset { get; set; }
    }

    public class UploadFileInfo
    {

        private string local_path;
        private string server_path;
        /// <summary>
        /// Both accessors pass values through unchanged, with no path checks or normalization.
        /// </summary>
        public string local
        {
            get
            {
                return local_path;
            }
            set
            {
                local_path = value;
            }
        }
        public string server
        {
            get
            {
                return server_path;
            }
            set
            {
                server_path = value;
            }
        }
    }
}
