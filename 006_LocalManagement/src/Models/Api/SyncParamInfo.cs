/*
 * Holds one resource record as settable properties, each backed by a private field behind a
 * get/set pair with no checks, conversions or side effects. Every property carries a Description
 * attribute with a lower-case snake_case key, which code reading the attributes by reflection sees
 * instead of the C# name. The value-type properties are nullable, so a value that was never
 * assigned reads as null rather than 0. The class derives from PropertyUtil but calls no base
 * member.
 */
using System.ComponentModel;
using LocalManagement.Utils;
namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 同步参数模型
    /// </summary>
    public class SyncParamInfo : PropertyUtil
    {
        /// <summary>
        /// Any string is accepted for the resource id, including null or empty, since the setter
        /// does not validate.
        /// </summary>
        private string localResId;

        /// <summary>
        /// 本地资源Id
        /// </summary>
        [Description("local_res_id")]
        public string LocalResId
        {
            get { return localResId; }
            set
            {
                // The setter only assigns the value and calls nothing else, so setting this or any
                // other property here has no side effect.
                localResId = value;
            }
        }

        private string resName;
        /// <summary>
        /// 资源名称
        /// </summary>
        [Description("res_name")]
        public string ResName
        {
            get { return resName; }
            set
            {
                resName = value;

            }
        }

        /// <summary>
        /// Being int?, an unset type stays null, distinct from a real code of 0, and no set of
        /// allowed codes is enforced.
        /// </summary>
        private int? resType;
        /// <summary>
        /// 资源类型
        /// </summary>
        [Description("res_type")]
        public int? ResType
        {
            get { return resType; }
            set
            {
                resType = value;

            }
        }

        private string resCover;
        /// <summary>
        /// 资源封面
        /// </summary>
        [Description("res_cover")]
        public string ResCover
        {
            get { return resCover; }
            set
            {
                resCover = value;

            }
        }

        /// <summary>
        /// Width and height are independent of each other and of ResCover. For example, a width of
        /// 300 with a null height is accepted.
        /// </summary>
        private int? resCoverWidth;
        /// <summary>
        /// 资源封面宽度
        /// </summary>
        [Description("res_cover_width")]

        public int? ResCoverWidth
        {
            get { return resCoverWidth; }
            set
            {
                resCoverWidth = value;

            }
        }

        private int? resCoverHeight;
        /// <summary>
        /// 资源封面高度
        /// </summary>
        [Description("res_cover_height")]
        public int? ResCoverHeight
        {
            get { return resCoverHeight; }
            set
            {
                resCoverHeight = value;

            }
        }

        private int? styleId;
        /// <summary>
        /// 风格Id
        /// </summary>
        [Description("style_id")]
        public int? StyleId
        {
            get { return styleId; }
            set
            {
                styleId = value;

            }
        }

        private int? classId;
        /// <summary>
        /// 分类Id
        /// </summary>
        [Description("class_id")]
        public int? ClassId
        {
            get { return classId; }
            set
            {
                classId = value;

            }
        }

        /// <summary>
        /// FileSize is long?, so sizes above int.MaxValue (2,147,483,647) fit without overflow.
        /// </summary>
        private long? fileSize;
        /// <summary>
        /// 文件体积
        /// </summary>
        [Description("file_size")]
        public long? FileSize
        {
            get { return fileSize; }
            set
            {
                fileSize = value;

            }
        }

        /// <summary>
        /// Despite the List suffix this is a single string, and how its entries are separated is
        /// neither parsed nor checked here.
        /// </summary>
        private string rendererVersionList;
        /// <summary>
        /// 渲染器版本列表
        /// </summary>
        [Description("renderer_version_list")]
        public string RendererVersionList
        {
            get { return rendererVersionList; }
            set
            {
                rendererVersionList = value;
            }
        }

        /// <summary>
        /// Nothing ties this text to RendererVersionList, so the two can disagree.
        /// </summary>
        private string rendererVersionText;
        /// <summary>
        /// 渲染器版本文本
        /// </summary>
        [Description("renderer_version_text")]
        public string RendererVersionText
        {
            get { return rendererVersionText; }
            set
            {
                rendererVersionText = value;

            }
        }

        private string remark;
        /// <summary>
        /// 备注
        /// </summary>
        [Description("remark")]
        public string Remark
        {
            get { return remark; }
            set
            {
                remark = value;

            }
        }

        /// <summary>
        /// The key is written "tagname_list", with no underscore between tag and name, so anything
        /// matching on the Description keys must use it exactly as written.
        /// </summary>
        private string tagNameList;
        /// <summary>
        /// 标签名称列表
        /// </summary>
        [Description("tagname_list")]
        public string TagNameList
        {
            get { return tagNameList; }
            set
            {
                tagNameList = value;

            }
        }

        /// <summary>
        /// No range is enforced on the star count, so negative or very large values are stored as
        /// given.
        /// </summary>
        private int? starLevel;
        /// <summary>
        /// 星数
        /// </summary>
        [Description("star_level")]
        public int? StarLevel
        {
            get { return starLevel; }
            set
            {
                starLevel = value;

            }
        }

        /// <summary>
        /// IsTop is an int? rather than a bool, so any integer is accepted, and the meaning of each
        /// value is not defined here.
        /// </summary>
        private int? isTop;
        /// <summary>
        /// 是否置顶
        /// </summary>
        [Description("is_top")]
        public int? IsTop
        {
            get { return isTop; }
            set
            {
                isTop = value;

            }
        }

        /// <summary>
        /// LocalAddTime is a long? whose time unit and epoch are not fixed by this class.
        /// </summary>
        private long? localAddTime;
        /// <summary>
        /// 本地添加时间
        /// </summary>
        [Description("local_add_time")]
        public long? LocalAddTime
        {
            get { return localAddTime; }
            set
            {
                localAddTime = value;

            }
        }

        /// <summary>
        /// The local database data is kept as one opaque string and is not parsed here.
        /// </summary>
        private string localDbData;
        /// <summary>
        /// 本地数据库数据
        /// </summary>
        [Description("local_db_data")]
        public string LocalDbData
        {
            get { return localDbData; }
            set
            {
                localDbData = value;

            }
        }

        /// <summary>
        /// The file status is a nullable integer code with no validation against a known set of
        /// values.
        /// </summary>
        private int? localFileStatus;
        /// <summary>
        /// 本地文件状态
        /// </summary>
        [Description("local_file_status")]
        public int? LocalFileStatus
        {
            get { return localFileStatus; }
            set
            {
                localFileStatus = value;

            }
        }

        /// <summary>
        /// ComputerName is a plain string and, like every other property, may be left null.
        /// </summary>
        private string computerName;

        /// <summary>
        /// 计算机名称
        /// </summary>
        [Description("computer_name")]
        public string ComputerName
        {
            get { return computerName; }
            set
            {
                computerName = value;

            }
        }
    }
}
