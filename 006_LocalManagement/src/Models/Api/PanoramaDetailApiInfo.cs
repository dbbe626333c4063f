using System.Collections.Generic;

namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 全景详情实体
    /// </summary>
    public class PanoramaDetailApiInfo
    {
        /// <summary>
        /// 全景编号
        /// </summary>
        public int vr_id { get; set; }

        /// <summary>
        /// 全景标题
        /// </summary>
        public string vr_name { get; set; }

        /// <summary>
        /// 全景分类编号
        /// </summary>
        public int vr_class_id { get; set; }

        /// <summary>
        /// 是否启用二维码暗水印：0、不启用 1、启用
        /// </summary>
        public int open_status { get; set; }

        /// <summary>
        /// 图片状态：1、成功 2、处理中 4、失败
        /// </summary>
        public int img_status { get; set; }

        /// <summary>
        /// 是否启用电话水印：0、不启用 1、启用
        /// </summary>
        public int is_remove_watermark { get; set; }

        /// <summary>
        /// 是否加密：0、不加密 1、加密
        /// </summary>
        public int is_encrypt { get; set; }

        /// <summary>
        /// 访问密码
        /// </summary>
        public string encrypt_pwd { get; set; }

        /// <summary>
        /// 是否启用硬件标记
        /// </summary>
        public int is_hide { get; set; }

        /// <summary>
        /// 浏览量
        /// </summary>
        public int vr_views { get; set; }

        /// <summary>
        /// 联系方式
        /// </summary>
        public string refused_way { get; set; }

        /// <summary>
        /// 中英文切换：1、中文 2、英文
        /// </summary>
        public int language { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string add_time { get; set; }

        /// <summary>
        /// 是否在首页展示：0、不展示 1、展示
        /// </summary>
        public int is_index_show { get; set; }

        /// <summary>
        /// 渲染时间
        /// </summary>
        public int render_time { get; set; }

        /// <summary>
        /// 全景分类名称
        /// </summary>
        public string class_name { get; set; }

        /// <summary>
        /// 是否在云库主页显示二维码水印：0、不开启 1、开启
        /// </summary>
        public int home_open_status { get; set; }

        /// <summary>
        /// 分享页面是否显示手机号： 0、不显示 1、显示
        /// </summary>
        public int is_tel_share { get; set; }

        /// <summary>
        /// 生成失败的图片
        /// </summary>
        public List<string> fail_imgs { get; set; }

        /// <summary>
        /// 渲染使用的图片
        /// </summary>
        public List<string> vr_imgs { get; set; }

        /// <summary>
        /// 本地相机图像列表
        /// </summary>
        public List<VrOrgImgs> vr_org_imgs { get; set; }

        /// <summary>
        /// 在线查看链接
        /// </summary>
        public string share_url { get; set; }

        /// <summary>
        /// 阅后即焚分享链接
        /// </summary>
        public string burn_share_url { get; set; }

        /// <summary>
        /// 实时图片渲染地址
        /// </summary>
        public string view_url { get; set; }

        /// <summary>
        /// 进入全景编辑器链接
        /// </summary>
        public string edit_url { get; set; }

        /// <summary>
        /// 进入全景脚本编辑器链接
        /// </summary>
        public string music_edit_url { get; set; }

        /// <summary>
        /// 阅后即焚时间，0表示不启用
        /// </summary>
        public int burn_time { get; set; }
    }

    /// <summary>
    /// 本地相机图像信息
    /// </summary>
    public class VrOrgImgs
    {
        /// <summary>
        /// 图像编号
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 全景图原图
        /// </summary>
        public string img { get; set; }
    }
}
