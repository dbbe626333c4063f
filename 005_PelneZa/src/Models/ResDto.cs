using System;
using Newtonsoft.Json;

namespace PelneZa.Models
{
    /// <summary>
    /// ResInfo 的继承类，主要用于界面绑定
    /// </summary>
    public class ResDto:ResInfo
    {
        /// <summary>
        /// 是否解压PPT资源
        /// </summary>
        public bool _decompress;

        /// <summary>
        /// 下载列表中索引
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 下载进度
        /// </summary>
        public double DlPercent { get; set; }

        /// <summary>
        /// 下载总量
        /// </summary>
        public string DownTotal { get; set; }

        /// <summary>
        /// 下载速度
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// 白名单资源判断状态 未检测-1 通过-true,不通过-false
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// 列表中选中
        /// </summary>
        [JsonIgnore]
        public bool IsSelect { get; set; }

        /// <summary>
        /// 推荐列表中一项的到底标记（推荐列表置为 "0"）
        /// </summary>
        [JsonIgnore]
        public string IsBottom { get; set; }

        /// <summary>
        /// 推荐列表中一项的外边距（System.Windows.Thickness；以 object 存放，模型不依赖 WPF 程序集）
        /// </summary>
        [JsonIgnore]
        public object MarginTop { get; set; }

        /// <summary>
        /// 用于存主播的提示语
        /// </summary>
        public string DownloadMsg { get; set; }

        /// <summary>
        /// 强制等待
        /// </summary>
        public bool DownloadWait { get; set; }

        /// <summary>
        /// 是否解压PPT资源
        /// </summary>
        public bool Decompress { get; set; }

        /// <summary>
        /// 下载状态
        /// 0：资料重新添加，之前状态作废
        /// 1：资料正在下载，
        /// 2：资料没有下载，
        /// 3：失败,
        /// 4：解压成功,
        /// 5：未下载暂停
        /// 6：解压失败,
        /// 7：资料下载等待中
        /// 8：正在解压
        /// </summary>
        public int Status { get; set; }
        #region 创投资料下载
        /// <summary>
        /// 是否点赞
        /// </summary>
        public bool IsLove { get; set; }
        /// <summary>
        /// 点赞数量
        /// </summary>

        public int LoveCount { get; set; }
        /// <summary>
        /// 是否对比
        /// </summary>
        public bool IsCompare { get; set; }
        /// <summary>
        /// 星级
        /// </summary>
        public int star_level { get; set; }

        /// <summary>
        /// 标签列表
        /// </summary>
        public string tagname_list { get; set; }
        #endregion
        /// <summary>
        /// 详情页标识（详情页按它区分资源）
        /// </summary>
        public string DetailUUID { get; set; }
        public string Metas { get; set; }
        /// <summary>
        /// 是否置顶
        /// </summary>
        public bool is_top { get; set; }
        /// <summary>
        /// 是否为URL资料
        /// </summary>
        public bool IsPerson { get; set; }

        /// <summary>
        /// 搜索源
        /// 0：我的资料 1.搜索资料 2.最近播放 3：个人资料库 4.商品包资料 5.推荐资料 
        /// </summary>
        public int SearchSource { get; set; }

        [JsonProperty("bucket_func")]
        public string Bucket_func { get; set; }

        [JsonProperty("res_path")]
        public string ResPath { get; set; }

        [JsonIgnore]
        public int Ll_id { get => LLID; set => LLID = value; }

        /// <summary>
        /// 下载器中的任务ID
        /// </summary>
        [JsonIgnore]
        public int KuId { get => LLID; set => LLID = value; }

        /// <summary>
        /// 下载的文件名
        /// </summary>
        [JsonIgnore]
        public string fileName { get; set; }

        /// <summary>
        /// 下载的保存目录
        /// </summary>
        [JsonIgnore]
        public string savePath { get; set; }

        [JsonProperty("package_id")]
        public int Package_id { get; set; }

        [JsonProperty("source")]
        public int Source { get; set; }

        [JsonProperty("source_second")]
        public int Source_second { get; set; }

        // 选集资源（付费下载对话框按级别、清晰度和大小挑选）
        public int type { get; set; }
        public ResStream stream { get; set; } = new ResStream();
        public long allsize { get; set; }
        public string service { get; set; }

        public class ResStream
        {
            public long pixeCount { get; set; }
        }

        /// <summary>
        /// 旧版本的资源ID（详情窗口的旧版本记录）
        /// </summary>
        public int OldVersionResId { get; set; }

        /// <summary>
        /// 拼接出最终的res_path
        /// </summary>
        /// <returns></returns>
        public string GetResPath()
        {
            // An empty or null Bucket_func also leaves the result empty, so callers never get null
            // back.
            string respath = "";
            if (!string.IsNullOrEmpty(Bucket_func))
            {
                // Bucket_func must hold exactly one colon; only the part after it is kept as the
                // path prefix.
                string[] buckets = Bucket_func.Split(':');
                if (buckets.Length != 2)
                {
                    // A value with no colon or with several colons yields an empty path rather
                    // than a partial one.
                    return respath;
                }

                respath = buckets[1] + ResPath;
            }

            return respath;
        }

        /// <summary>
        /// 获取公共 Res 结构
        /// </summary>
        /// <returns></returns>
        public CommonResInfo GetCommonResInfo()
        {
            // Only the id, package and the two source fields are copied; every other field of the
            // entry stays at its default.
            CommonResInfo commonResInfo = new CommonResInfo();
            commonResInfo.ll_id = this.Ll_id;
            commonResInfo.package_id = this.Package_id;
            commonResInfo.source = this.Source;
            commonResInfo.source_second = this.Source_second;
            return commonResInfo;
        }

    }
}
