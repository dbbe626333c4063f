/*
 * Describes a resource row owned by a user and, optionally, a company, on top of LocalResBase. The
 * full constructor copies the resource fields from its arguments and takes the owner from
 * GlobalInfo, so it depends on the logged-in state. The parameterless constructor leaves
 * population to the data layer. CreateUserId and CreateDate are second names for UserId and
 * AddDate and share their storage. Two schema strings describe the same table with the same
 * columns in the same order, one for SQLite and one for MySQL, and each starts at the table name.
 */
using System;
using PelneZa;

namespace LocalManagement
{
    public class LocalRes : LocalResBase
    {
        private int companyID;

        public LocalRes()
        {
        }

        public LocalRes(string resId, string resName, DataType resType, int resClassifyId, string resRelativePath,
            string addDate = null)
        {
            Id = resId;
            ResName = resName;
            // The enum is stored as its integer value in res_type.
            ResType = (int) resType;
            ResClassifyId = resClassifyId;
            ResRelativePath = resRelativePath;
            // Only null falls back to the current time; an empty string passed as addDate is kept
            // as is.
            AddDate = addDate ?? TimeUtil.CurrentTimeInternational();
            // GlobalInfo.UserInfo is dereferenced without a check, so a user must be loaded before
            // this constructor runs.
            UserId = Convert.ToInt32(GlobalInfo.UserInfo.userId);
            // Without company info the row gets 0, the same value as the column default.
            CompanyID = GlobalInfo.CompanyInfo == null 
                ? 0 
                : GlobalInfo.CompanyInfo.company_id;
        }

        public int CompanyID
        {
            get => companyID;
            set => companyID = value;
        }

        /// <summary>
        /// The enterprise store filters and sorts on these names: the creator is the owner (UserId)
        /// and the creation date is AddDate.
        /// </summary>
        [IgnoreUpdate]
        public int CreateUserId
        {
            // Reading or writing this reads or writes UserId itself, and neither schema has a
            // separate creator column.
            get => UserId;
            set => UserId = value;
        }

        [IgnoreUpdate]
        public string CreateDate
        {
            // Aliases AddDate in the same way, so a set here changes AddDate.
            get => AddDate;
            set => AddDate = value;
        }

        /// <summary>
        /// Null or 0 (or Ignore) for a live row.
        /// </summary>
        public int? DataStatus { get; set; }

        public string ModifyDate { get; set; }

        public bool IsEdit { get; set; }

        public bool IsSync { get; set; }

        /// <summary>
        /// The resource folder, set when the enterprise store adds the resource; no column.
        /// </summary>
        [IgnoreInsert]
        public string RelativePath { get; set; }


        /// <summary>
        /// res_id has no autoincrement, so the caller supplies the key, as the full constructor
        /// does through Id. res_privacy and upload_flag default to 1, while res_type and
        /// res_classify_id have no default here and must always be given.
        /// </summary>
        public static string GetCreateSql()
        {
            return @"LocalRes
(
    res_id              TEXT        not null
        primary key,
    res_type            INTEGER     not null,
    res_classify_id     INTEGER     not null,
    companyID           INTEGER     default 0 not null,
    user_id             INTEGER     default 0 not null,
    add_date            TEXT        not null,
    file_template_id    INTEGER     default 0 not null,
    consumption_id      INTEGER     default 0 not null,
    res_name            TEXT        not null,
    res_schema_id       INTEGER     default 0 not null,
    res_content         TEXT        not null,
    res_extension       TEXT        not null,
    res_summary         TEXT        not null,
    res_status          INTEGER     default 0 not null,
    res_trash           INTEGER     default 0 not null,
    res_privacy         INTEGER     default 1 not null,
    res_visiable        INTEGER     default 0 not null,
    res_width           INTEGER     default 0 not null,
    res_height          INTEGER     default 0 not null,
    res_relative_path   TEXT        not null,
    res_local_full_path TEXT        not null,
    res_full_path       TEXT        not null,
    upload_flag         INTEGER     default 1 not null,
    is_wait_upload      INTEGER     default 0 not null,
    sys_account         TEXT        default null
);";
        }

        /// <summary>
        /// Has the same columns as GetCreateSql, but res_id, res_name and the three path columns
        /// are bounded VARCHARs, so their values must fit those lengths, for example at most 36
        /// characters for res_id. The long text fields use LONGTEXT, and res_type and
        /// res_classify_id default to 0 here.
        /// </summary>
        public static string GetCreateMysqlSql()
        {
            return @"
LocalRes
(
    res_id              VARCHAR(36)      PRIMARY KEY UNIQUE NOT NULL,
    res_type            INT              DEFAULT 0 NOT NULL,
    res_classify_id     INT              DEFAULT 0 NOT NULL,
    companyID           INT              DEFAULT 0 NOT NULL,
    user_id             INT              DEFAULT 0 NOT NULL,
    add_date            VARCHAR(30)      NOT NULL,
    file_template_id    INT              DEFAULT 0 NOT NULL,
    consumption_id      INT              DEFAULT 0 NOT NULL,
    res_name            VARCHAR(255)     NOT NULL,
    res_schema_id       INT              DEFAULT 0 NOT NULL,
    res_content         LONGTEXT    NOT NULL,
    res_extension       LONGTEXT    NOT NULL,
    res_summary         LONGTEXT    NOT NULL,
    res_status          INT          DEFAULT 0 NOT NULL,
    res_trash           INT          DEFAULT 0 NOT NULL,
    res_privacy         INT          DEFAULT 1 NOT NULL,
    res_visiable        INT          DEFAULT 0 NOT NULL,
    res_width           INT          DEFAULT 0 NOT NULL,
    res_height          INT          DEFAULT 0 NOT NULL,
    res_relative_path   VARCHAR(255)    NOT NULL,
    res_local_full_path VARCHAR(255)     NOT NULL,
    res_full_path       VARCHAR(255)     NOT NULL,
    upload_flag         INT        DEFAULT 1 NOT NULL,
    is_wait_upload      INT        DEFAULT 0 NOT NULL,
    sys_account         VARCHAR(36)           DEFAULT NULL
    );";
        }
    }
}
