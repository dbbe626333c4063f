/*
 * Describes one version entry (its path, name, id, update date and source id) along with the
 * current version, the publish address and the lines of its update log.
 */
namespace PelneZa
{
    public class VersionModel
    {
        public VersionModel()
        {
        }

        /// <summary>
        /// Sets only the five identity fields; CurrentVersion, PublishPath and VersionLogs stay
        /// null until assigned, so code reading VersionLogs must allow for null.
        /// </summary>
        public VersionModel(string path, string versionName, string versionID, string updateDate, int sourcedId)
        {
            Path = path;
            VersionName = versionName;
            VersionID = versionID;
            UpdateDate = updateDate;
            SourcedId = sourcedId;
        }

        public string Path { get; set; }
        public string VersionName { get; set; }
        public string VersionID { get; set; }
        public string UpdateDate { get; set; }
        public int SourcedId { get; set; }

        /// <summary>
        /// 当前版本
        /// </summary>
        public string CurrentVersion { get; set; }

        /// <summary>
        /// 发布地址
        /// </summary>
        public string PublishPath { get; set; }

        /// <summary>
        /// 更新日志
        /// </summary>
        public System.Collections.Generic.List<string> VersionLogs { get; set; }
    }
}
