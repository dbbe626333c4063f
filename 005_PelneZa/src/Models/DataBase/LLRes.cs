/*
 * Describes one image resource in two forms. Json.NET fills the attributed properties from API
 * keys such as ll_id, res_type and res_img_flow. The JsonIgnore properties hold local-only
 * columns. Two static methods return CREATE TABLE text for the ll_res table; they only build
 * strings and never execute them.
 */
namespace PelneZa.Models.DataBase
{
    public class LLRes : NotifyBase
    {
        #region 数据库相关
        [Newtonsoft.Json.JsonProperty("ll_id")]
        public int LLID { get; set; }

        /// <summary>
        /// StorePath has no JsonProperty, so Json.NET can fill it only from a key that matches its
        /// name.
        /// </summary>
        public string StorePath { get; set; }

        /// <summary>
        /// This key is stored in the ll_img_324_key column, which GetCreateMysqlSql declares NOT
        /// NULL with no default.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("res_img_324_key")]
        public string ImgKey { get; set; }


        [Newtonsoft.Json.JsonProperty("res_type")]
        public DataType ResType { get; set; }

        [Newtonsoft.Json.JsonProperty("class_id")]
        public int ClassId { get; set; }

        [Newtonsoft.Json.JsonProperty("res_name")]
        public string ResName { get; set; } = null;

        [Newtonsoft.Json.JsonProperty("res_img_flow_width")]
        public int Width { get; set; }

        [Newtonsoft.Json.JsonProperty("res_img_flow_height")]
        public int Height { get; set; }


        public int R1 { get; set; }
        public int R2 { get; set; }

        public string R3 { get; set; }

        public string R4 { get; set; }



        /// <summary>
        /// 原图地址
        /// </summary>
        [Newtonsoft.Json.JsonProperty("res_img_flow")]
        public string ImageOriginalUrl { get; set; }

        #region 本地库的列
        /// <summary>
        /// These properties are skipped in both JSON directions, so they keep whatever value local
        /// code gives them.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int Id { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string ResUrl { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string ResLinkUrl { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public long ctime { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public int SearchCount { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public bool IsEnable { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public int Gender { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public int UserId { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public int LLIDCount { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public int Generation { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public bool IsLocation { get; set; }
        #endregion

        /// <summary>
        /// Backtick-quoted form keyed on ll_uid as VARCHAR(11). It has no ll_id or ll_type column,
        /// and most other columns are nullable.
        /// </summary>
        public static string GetCreateSql()
        {
            return @"CREATE TABLE `ll_res` (
  `ll_uid` VARCHAR(11) NOT NULL COMMENT 'ralrilia id',
  `ll_store_path` VARCHAR(128) NULL,
  `ll_img_key` VARCHAR(32) NULL,
  `ll_name` VARCHAR(128) NULL,
  `ll_w` INT NOT NULL DEFAULT 0,
  `ll_h` INT NOT NULL DEFAULT 0,
  `ll_r1` INT NOT NULL DEFAULT 0,
  `ll_r2` INT NOT NULL DEFAULT 0,
  `ll_r3` VARCHAR(64) NULL,
  `ll_r4` VARCHAR(128) NULL,
  PRIMARY KEY (`ll_uid`));";
        }
        /// <summary>
        /// Declares ll_uid as a CHAR(11) inline primary key and adds ll_id and ll_type. Every
        /// column is NOT NULL. ll_store_path and ll_img_324_key have no default, so an insert must
        /// supply both.
        /// </summary>
        public static string GetCreateMysqlSql()
        {
            var res=@"
CREATE TABLE ll_res(
    ll_uid CHAR(11) NOT NULL PRIMARY KEY COMMENT 'ralrilia id',
    ll_id INT NOT NULL DEFAULT 0 COMMENT 'ralrilia id int',
    ll_type INT NOT NULL DEFAULT 0,
    ll_store_path TEXT NOT NULL COMMENT 'local store path',
    ll_img_324_key VARCHAR(64) NOT NULL COMMENT 'to get image thumb', 
    ll_name VARCHAR(128) NOT NULL DEFAULT ''  COMMENT 'image name',
    ll_w INT NOT NULL DEFAULT 0 COMMENT 'width', 
    ll_h INT NOT NULL DEFAULT 0, 
    ll_r1 INT NOT NULL DEFAULT 0, 
    ll_r2 INT NOT NULL DEFAULT 0, 
    ll_r3 VARCHAR(64) NOT NULL DEFAULT '', 
    ll_r4 VARCHAR(128) NOT NULL DEFAULT '' 
);";
            return res;
        }
        #endregion

    }
}
