/*
 * Holds one project record mapped to the ProjectDataTable table, with project_key marked through
 * KeyAttr as its key. The same flat object also carries the ProInfos columns, so a single instance
 * can hold values of both tables side by side.
 */
namespace PelneZa
{
    /// <summary>
    /// 项目信息
    /// </summary>
    [Table("ProjectDataTable")]
    public class ProjectDB
    {
        /// <summary>
        /// 项目key
        /// </summary>
        [KeyAttr(IsKey = true)]
        public string project_key { get; set; }

        /// <summary>
        /// 父项目key
        /// </summary>
        public string parent_project_key { get; set; }

        /// <summary>
        /// 项目路径
        /// </summary>
        public string project_path { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int project_number { get; set; }

        /// <summary>
        /// 用户id
        /// </summary>
        public int user_id { get; set; }

        /// <summary>
        /// 分享公司ID
        /// </summary>
        public int company_id { get; set; }

        /// <summary>
        /// 项目名
        /// </summary>
        public string project_name { get; set; }

        /// <summary>
        /// 第一甲方
        /// </summary>
        public string first_party { get; set; }

        /// <summary>
        /// 第一甲方的联系方式
        /// </summary>
        public string first_party_phone { get; set; }

        /// <summary>
        /// 制作人
        /// </summary>
        public string producer { get; set; }

        /// <summary>
        /// 该项目关联的全景图的id
        /// </summary>
        public string related_panorama_ids { get; set; }

        /// <summary>
        /// 该项目关联的云渲染的id
        /// </summary>
        public string related_cloudrender_ids { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string add_date { get; set; }

        /// <summary>
        /// 是否为关联项目
        /// </summary>
        public int is_related { get; set; }

        #region ProInfos 表的列
        /// <summary>
        /// Id and the fields below sit in the same object as the project columns; KeyAttr appears
        /// only on project_key, not on Id.
        /// </summary>
        public int Id { get; set; }
        public string acctid { get; set; }
        public string hw_unitTypeID { get; set; }
        public string proId { get; set; }
        public string keyyy { get; set; }
        public string pro_dbh { get; set; }
        public int proNumber { get; set; }
        public int targetCount { get; set; }
        public int batchNumber { get; set; }
        public string areaCode { get; set; }
        public string gxprocessId { get; set; }
        public string type { get; set; }
        public int totalCount { get; set; }
        public double processPrice { get; set; }
        public int usedCount { get; set; }
        public int userId { get; set; }
        public string OpenGzIds { get; set; }
        public long ctime { get; set; }
        #endregion

        /// <summary>
        /// No SQL is built here: the method returns null for every instance, so a caller must cope
        /// with a null result.
        /// </summary>
        public string GetCreateSql()
        {
            return null;
        }
    }
}
