using PelneZa;
using System;

namespace LocalManagement
{
    /// <summary>
    /// The table is named LocalRes here, not after the class, so renaming the class does not rename
    /// the table.
    /// </summary>
    [Table("LocalRes")]
    public class LocalResBase
    {

        /// <summary>
        /// 资源Id 
        /// </summary>
        [IgnoreUpdate]
        [KeyAttr(IsKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 资源名称 
        /// </summary>
        public string ResName { get; set; }

        /// <summary>
        /// 资源类型 
        /// </summary>
        public int ResType { get; set; }

        /// <summary>
        /// 资源分类Id 
        /// </summary>
        public int ResClassifyId { get; set; }

        /// <summary>
        /// 关键字 
        /// </summary>
        public string KeyWords { get; set; }

        /// <summary>
        /// 加入日期 
        /// </summary>
        [IgnoreUpdate]
        public string AddDate { get; set; }

        /// <summary>
        /// 相对路径，自动加上本地课程资源http的值，
        ///就可以放入浏览器中访问
        /// </summary>
        [IgnoreUpdate]
        public string ResRelativePath { get; set; }

        /// <summary>
        /// 上传人id
        /// </summary>
        [IgnoreUpdate]
        public int UserId { get; set; }

        /// <summary>
        /// 资源描述 
        /// </summary>
        public string ResDescription { get; set; }

        /// <summary>
        /// 拖拽次数
        /// </summary>
        public int DragDropCount { get; set; }

        /// <summary>
        /// 渲染器标识
        /// </summary>
        [IgnoreUpdate]
        public int RendererFlag { get; set; }

        /// <summary>
        /// 样式
        /// </summary>
        public string StyleId { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime { get; set; }

        /// <summary>
        /// 全景Id 
        /// </summary>
        public string PanoramaId { get; set; }

        /// <summary>
        /// 图文场景 VR压缩相对路径 
        /// </summary>
        [IgnoreUpdate]
        public string VrCompressPath { get; set; }

        /// <summary>
        /// 图文场景 精简包压缩相对路径
        /// </summary>
        [IgnoreUpdate]
        public string CrCompressPath { get; set; }

        /// <summary>
        /// 是否为多视图模式
        /// </summary>
        [IgnoreUpdate]
        public int MultiPathFlag { get; set; }

        /// <summary>
        /// 置顶时间戳 
        /// 2023-7-25 
        /// </summary>
        public string SetTopTimestamp { get; set; } = "";

        /// <summary>
        /// 添加失败原因 
        /// </summary>
        public string AddFailMsg { get; set; }

        /// <summary>
        /// 灵感链接 
        /// </summary>
        public string InspirationLinks { get; set; } 

        /// <summary>
        /// 检测结果 
        /// </summary>
        public string DetectionMsg { get; set; }

        /// <summary>
        /// 上传状态 
        /// </summary>
        public int UploadState { get; set; }

        /// <summary>
        /// 上传日期 
        /// </summary>
        public string UploadDate { get; set; }
        /// <summary>
        /// 标签名称列表 
        /// </summary>
        [NewField("2022-10-28")]
        public string TagNameList { get; set; }

        /// <summary>
        /// 星星数量 
        /// </summary>
        [NewField("2022-10-28")]
        public int Stars { get; set; }

        /// <summary>
        /// 备注  JSON
        /// </summary>
        [NewField("2022-10-28")]
        public string Remark { get; set; }

        /// <summary>
        /// 备注  渲染列表
        /// </summary>
        [NewField("2022-10-28")]
        public string RendererList { get; set; }

        /// <summary>
        /// 0为本地资源，1为上传资源
        /// </summary>
        [NewField("2022-10-28")]
        public int OperateType { get; set; }
        /// <summary>
        /// 文件大小 
        /// </summary>
        [NewField("2022-10-28")]
        public string FileSize { get; set; }

        /// <summary>
        /// Only the key, add date and description get values. Every other string stays null, except
        /// SetTopTimestamp, which starts empty.
        /// </summary>
        public LocalResBase()
        {
            // Each new instance gets its own random key in the 36-character form: 32 hex digits in
            // 8-4-4-4-12 groups.
            Id = System.Guid.NewGuid().ToString();
            // This is local time formatted with the current culture, so the layout of the stored
            // text follows the machine's regional settings.
            AddDate = DateTime.Now.ToString();
            // Description starts empty rather than null.
            ResDescription = "";
        }


        /// <summary>
        /// The create statement is derived from this type's properties, so adding a property adds a
        /// column. Only the ToSql form is offered for this table.
        /// </summary>
        public static string GetLocalCreateSql()
        {
            return TableBuilderVip.BuildTable(typeof(LocalResBase)).ToSql();
        }




    }
}
