/*
 * Persists one batch of added paths as a single row. The path-list constructor passes every given
 * path through StringUtil.ToBase64String, serializes the resulting list into the one Path string
 * and stamps the add time. The parameterless constructor leaves everything at defaults for the
 * data layer to fill. GetCreateSql supplies the matching table definition, which starts at the
 * table name, so the caller adds the CREATE TABLE prefix.
 */
using System.Collections.Generic;
using System.Linq;
using PelneZa;
using Newtonsoft.Json;

namespace LocalManagement
{
    public class LocalBatchAddPath
    {
        private string path;
        private int userId;
        private string addTime;
        private int isEnterprise;
        private int isRelated;
        private string localResId;
        private int dataType;
        private int flag;
        private string description;

        public LocalBatchAddPath()
        {
        }

        /// <summary>
        /// A null sequence makes Select throw, while an empty one still yields a serialized empty
        /// list. LocalResId stays null here although its column is not null without a default, so
        /// it has to be set before insert.
        /// </summary>
        public LocalBatchAddPath(IEnumerable<string> paths)
        {
            Path = paths.Select(StringUtil.ToBase64String).ToList().ToJsonString();
            AddTime = TimeUtil.CurrentTimeInternational();
            // The description column is not null with no default, so an empty string is stored
            // instead of null.
            Description = "";
        }

        /// <summary>
        /// Row key, numbered by the database on insert.
        /// </summary>
        [KeyAttr(IsKey = true)]
        public int Id { get; set; }

        public string Path
        {
            get => path;
            set => path = value;
        }

        public int UserId
        {
            get => userId;
            set => userId = value;
        }

        public string AddTime
        {
            get => addTime;
            set => addTime = value;
        }

        public int IsEnterprise
        {
            get => isEnterprise;
            set => isEnterprise = value;
        }

        public int IsRelated
        {
            get => isRelated;
            set => isRelated = value;
        }

        public string LocalResId
        {
            get => localResId;
            set => localResId = value;
        }

        public int DataType
        {
            get => dataType;
            set => dataType = value;
        }

        public int Flag
        {
            get => flag;
            set => flag = value;
        }

        public string Description
        {
            get => description;
            set => description = value;
        }

        public static string GetCreateSql()
        {
            return @"LocalBatchAddPath
(
    id                INTEGER     not null
        constraint LocalBatchAddPath_pk
            primary key autoincrement,
    path              TEXT        not null,
    user_id           INTEGER     default 0 not null,
    add_time          TEXT        not null,
    is_enterprise     INTEGER     default 0 not null,
    is_related        INTEGER     default 0 not null,
    local_res_id      TEXT        not null,
    data_type         INTEGER     default 0 not null,
    flag              INTEGER     default 0 not null,
    description       TEXT        not null
);";
        }
    }
}
