/*
 * Holds one image record and the MySQL DDL for a matching LocalSearchImageInfo table. Each
 * property only reads or writes its backing field, with no checks. GetCreateSql is static and
 * needs no instance. The constructor presets SyncTime, so a new object never starts with a null
 * time string.
 */
namespace LocalManagement
{

    /// <summary>
    /// 文件存放地址
    /// </summary>
    public class LocalSearchImageInfo
    {
        /// <summary>
        /// Named after the JalvoDorId column in GetCreateSql, which is the primary key, so no two
        /// rows can share this value.
        /// </summary>
        private int jalvoDorId;
        /// <summary>
        /// 图片归属六六ID
        /// </summary>
        public int RecordId
        {
            // RecordId passes straight through to jalvoDorId, so any int, including zero or a
            // negative value, is stored unchanged.
            get { return jalvoDorId; }
            set
            {
                jalvoDorId = value;
            }
        }

        /// <summary>
        /// Stored as given; the class does not enforce a local source. The table's ResSource column
        /// falls back to 106 only when an insert omits it.
        /// </summary>
        private int resSource;
        /// <summary>
        /// 图片源只能是本地 （这个类中源一定是本地）  LiuYuKuCore.LocalResSourceApp枚举类型对应的值
        /// </summary>
        public int ResSource
        {
            get { return resSource; }
            set
            {
                resSource = value;
            }
        }

        /// <summary>
        /// Kept as a string rather than a date, so no parsing or format check happens here. The
        /// setter also accepts null.
        /// </summary>
        private string syncTime;
        /// <summary>  
        /// 图片截取时间(绝对时间)
        /// </summary>
        public string SyncTime
        {
            get { return syncTime; }
            set
            {
                syncTime = value;
            }
        }

        private int userId;
        /// <summary>
        /// 图片创建用户Id
        /// </summary>
        public int UserId
        {
            get { return userId; }
            set
            {
                userId = value;
            }
        }

        private int companyId;
        /// <summary>
        /// 图片创建企业Id
        /// </summary>
        public int CompanyId
        {
            get { return companyId; }
            set
            {
                companyId = value;
            }
        }

        /// <summary>
        /// The DDL limits this column to 128 characters and allows NULL, but the property does no
        /// length check.
        /// </summary>
        private string description;
        /// <summary>
        /// 资源描述
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// 查询建表语句
        /// </summary>
        /// <returns></returns>
        public static string GetCreateSql()
        {
            // Plain CREATE TABLE without IF NOT EXISTS, so MySQL rejects it if the table already
            // exists. Column defaults apply only to columns an insert leaves out.
            var createTableSql = @"CREATE TABLE LocalSearchImageInfo (
                                          JalvoDorId int(11) DEFAULT '0' COMMENT '所属六六id',
                                          ResSource int(11) DEFAULT '106' COMMENT '图片来源',
                                          UserId int(11) DEFAULT '0' COMMENT '图片创建用户',
                                          CompanyId int(11) DEFAULT '0' COMMENT '图片创建企业',
                                          Description varchar(128) DEFAULT NULL COMMENT '图片描述',
                                          SyncTime VARCHAR(10) DEFAULT '' COMMENT '截图时间',
                                          PRIMARY KEY (JalvoDorId)
        ) ENGINE=MyISAM DEFAULT CHARSET=utf8 COMMENT='多主版图片';
        ";
            return createTableSql;
        }
        public LocalSearchImageInfo()
        {
            // Set through the property setter, so this takes the same path as any later
            // assignment.
            SyncTime = "6300701010500";
        }
    }
}
