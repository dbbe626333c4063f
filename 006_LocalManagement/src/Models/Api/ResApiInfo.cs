namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 素材查询_返回字段
    /// </summary>
    public class ResApiInfo
    {
        /// <summary>
        /// 素材ID
        /// </summary>
        public int res_id { get; set; }

        /// <summary>
        /// 规格ID
        /// </summary>
        public int spec_id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string res_name { get; set; }

        /// <summary>
        /// 分类ID
        /// </summary>
        public int class_id { get; set; }

        /// <summary>
        /// 素材类型 1模型 2贴图 3材质 4图片 5视频 6模板,参考：type_data()
        /// </summary>
        public int res_type { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int user_id { get; set; }

        /// <summary>
        /// 厂商ID
        /// </summary>
        public int ll_id { get; set; }

        /// <summary>
        /// 付费方式 1免费 2厂商付费 3用户付费
        /// </summary>
        public int pay_type { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public int res_price { get; set; }

        /// <summary>
        /// 资源包大小 例如：23.4M
        /// </summary>
        public string rar_size { get; set; }

        /// <summary>
        /// 是否删除：0未删除 1已删除
        /// </summary>
        public int is_delete { get; set; }

        /// <summary>
        /// 渲染器版本
        /// </summary>
        public int renderer_version { get; set; }

        /// <summary>
        /// 厂商别名
        /// </summary>
        public string ll_id_alias { get; set; }

        /// <summary>
        /// 详情页代码 不需要时设置0
        /// </summary>
        public string detail_url_alias { get; set; }

        /// <summary>
        /// 网页浏览地址 不需要时设置0
        /// </summary>
        public string web_res_url { get; set; }

        /// <summary>
        /// 网页下载地址 不需要时设置0
        /// </summary>
        public string web_down_url { get; set; }

        /// <summary>
        /// 物体调用地址 不需要时设置0
        /// </summary>
        public string web_vr_model_url { get; set; }

        /// <summary>
        /// 灵感库调用地址 不需要时设置0
        /// </summary>
        public string web_inspiration_lib_url { get; set; }

        /// <summary>
        /// 列表页图 不需要时设置0
        /// </summary>
        public string res_img_flow { get; set; }

        /// <summary>
        /// 列表页图宽度,不需要时设置0
        /// </summary>
        public int res_img_flow_width { get; set; }

        /// <summary>
        /// 列表页图高度,不需要时设置0
        /// </summary>
        public int res_img_flow_height { get; set; }

        /// <summary>
        /// 星级打分 默认分5星
        /// </summary>
        public int star_level { get; set; }

        /// <summary>
        /// 是否置顶 0为不置顶，大于0则置顶
        /// </summary>
        public int is_top { get; set; }

        /// <summary>
        /// 是否常用
        /// </summary>
        public bool is_common_use { get; set; }

        /// <summary>
        /// 本地文件夹
        /// </summary>
        public string local_res_id { get; set; }

        /// <summary>
        /// 渲染器版本文本 不需要时设置0
        /// </summary>
        public string renderer_version_text { get; set; }

        /// <summary>
        /// 下载的客户端
        /// </summary>
        public int file_computer_id { get; set; }

        /// <summary>
        /// Name of the computer that holds the local copy, shown alongside file_computer_id above;
        /// the two are separate values and nothing in this class keeps them in step.
        /// </summary>
        public string file_computer_name { get; set; }

        /// <summary>
        /// Free-text note about that computer; it may be null when the response carries no remark.
        /// </summary>
        public string file_computer_remark { get; set; }

        /// <summary>
        /// Kept as a raw long, like sync_time, rather than a DateTime, so callers must convert it
        /// themselves using the same unit as the value's source.
        /// </summary>
        public long local_add_time { get; set; }

        /// <summary>
        /// 同步状态：0未同步,1已同步,2同步中,3素材出错
        /// </summary>
        public int sync_status { get; set; }


        /// <summary>
        /// 同步时间
        /// </summary>
        public long sync_time { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        public int res_source { get; set; }


        /// <summary>
        /// Tag names arrive as one string, not a list, so callers split it themselves. Property
        /// names mirror the response keys, so a rename needs a JsonProperty attribute to keep
        /// deserializing.
        /// </summary>
        public string tagname_list { get; set; }

        /// <summary>
        /// 资源在企业素材库中的相对路径
        /// </summary>
        public string relative_path { get; set; }



    }
}
