/*
 * Wraps one inspiration record from the API as an image item for a waterfall view, exposing the
 * fields the UI binds to. The API constructor copies the name, update time, size text and cover
 * URL into backing fields, records whether a source link exists, and derives an aspect ratio for
 * layout. Properties whose setters call Set are the ones meant to notify bindings; the others just
 * store the value. GetTagNames reads the tag string of the stored API record, while GetThingInfo
 * builds a fixed descriptor that does not depend on this instance.
 */
using System.Collections.Generic;
using PelneZa;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using MImageWaterfallView.Models;

namespace LocalManagement.Models.Inspiration
{
    /// <summary>
    /// 美图数据信息
    /// </summary>
    public class InspirationInfo : NotifyBase, IMImage
    {
        #region Api类

        /// <summary>
        /// Only the API constructor fills this; after the parameterless constructor it stays
        /// unassigned until ApiInfo is set, and GetTagNames reads it.
        /// </summary>
        private InspirationApiInfo _ApiInfo;
        public InspirationInfo()
        {
        }

        /// <summary>
        /// 使用API参数进行构造
        /// </summary>
        /// <param name="apiInfo"></param>
        public InspirationInfo(InspirationApiInfo apiInfo)
        {
            ApiInfo = apiInfo;
            // Multiplying by 1d forces floating-point division, so 1920x1080 gives about 1.778
            // instead of integer 1; a zero or negative dimension falls back to 1.28.
            if (ApiInfo.height > 0 && ApiInfo.width > 0)
                AspectRatio = ApiInfo.width * 1d / ApiInfo.height;
            else
                AspectRatio = 1.28;
            // Keeps the ratio within 0.35 to 6 so extreme images cannot distort the layout:
            // 4000x500 gives 8 and is capped to 6, 300x1000 gives 0.3 and is raised to 0.35.
            if (AspectRatio > 6)
                AspectRatio = 6;
            if (AspectRatio < 0.35)
                AspectRatio = 0.35;

            // Backing fields are written directly rather than through Set, so no change
            // notification is raised while the object is being built.
            _ResName = apiInfo.inspiration_name;
            _UpdateTime = apiInfo.update_time;
            _SizeInfo = string.Format("{0}x{1}", apiInfo.width, apiInfo.height);
            _CoverImageUrl = apiInfo.img_url;
            // True only when from_url contains non-whitespace text.
            _IsHaveInspirationLink = !string.IsNullOrWhiteSpace(apiInfo.from_url);
        }
        public InspirationApiInfo ApiInfo { get => _ApiInfo; set { _ApiInfo = value; } }
        #endregion

        #region 初始化信息
        private bool _IsInit = false;
        /// <summary>
        /// 获取/设置 是否已初始化
        /// </summary>
        public bool IsInit { get => _IsInit; set { _IsInit = value; } }
        #endregion

        #region 资源本地信息
        /// <summary>
        /// Like IsInit and IsHaveSourceFile, this setter does not call Set, so bindings are not
        /// notified when it changes.
        /// </summary>
        private string _ResPath;
        /// <summary>
        /// 获取/设置 资源文件保存到本地的路径
        /// </summary>
        public string ResPath { get => _ResPath; set { _ResPath = value; } }
        private bool _IsHaveSourceFile;
        /// <summary>
        /// 获取/设置 是否存在本地原文件
        /// </summary>
        public bool IsHaveSourceFile { get => _IsHaveSourceFile; set { _IsHaveSourceFile = value; } }
        /// <summary>
        /// Unlike its neighbours, this flag goes through Set, so toggling it can refresh bound
        /// detail views.
        /// </summary>
        private bool _IsShowResDetailInfo;
        /// <summary>
        /// 获取/设置 是否显示资源的明细
        /// </summary>
        public bool IsShowResDetailInfo { get => _IsShowResDetailInfo; set => Set(ref _IsShowResDetailInfo, value); }
        #endregion

        #region 瀑布流显示图片

        /// <summary>
        /// The clamping to 0.35–6 happens only in the API constructor; this setter stores any value
        /// as given.
        /// </summary>
        private double _AspectRatio;
        /// <summary>
        /// 图片宽高比
        /// </summary>
        public double AspectRatio { get => _AspectRatio; set { _AspectRatio = value; } }

        /// <summary>
        /// Neither ImageWidth nor ImageHeight is filled by the constructor; the API dimensions are
        /// kept only as the SizeInfo text.
        /// </summary>
        private int _ImageWidth;
        /// <summary>
        /// 获取/设置 图片的宽度
        /// </summary>
        public int ImageWidth { get => _ImageWidth; set { _ImageWidth = value; } }

        private int _ImageHeight;
        /// <summary>
        /// 获取/设置 图片的高度
        /// </summary>
        public int ImageHeight { get => _ImageHeight; set { _ImageHeight = value; } }

        private string _ImageUrl;
        /// <summary>
        /// 获取/设置 图片的URL
        /// </summary>
        public string ImageUrl { get => _ImageUrl; set { _ImageUrl = value; } }

        private string _ResName;
        /// <summary>
        /// 获取/设置 图片的名称
        /// </summary>
        public string ResName { get => _ResName; set { Set(ref _ResName, value); } }

        private string _UpdateTime;
        /// <summary>
        /// 获取/设置 数据的更新时间
        /// </summary>
        public string UpdateTime { get => _UpdateTime; set { Set(ref _UpdateTime, value); } }

        private string _SizeInfo;
        /// <summary>
        /// 获取/设置 数据的尺寸信息
        /// </summary>
        public string SizeInfo { get => _SizeInfo; set { Set(ref _SizeInfo, value); } }

        private string _CoverImageUrl;
        /// <summary>
        /// 封面图片的URL
        /// </summary>
        public string CoverImageUrl { get => _CoverImageUrl; set { Set(ref _CoverImageUrl, value); } }

        private bool _IsSelected;
        /// <summary>
        /// 获取/设置 图片是否已经被选择
        /// </summary>
        public bool IsSelected { get => _IsSelected; set { Set(ref _IsSelected, value); } }
        private bool _IsHaveInspirationLink = false;
        /// <summary>
        /// 获取/设置 是否存在灵感链接
        /// </summary>
        public bool IsHaveInspirationLink { get => _IsHaveInspirationLink; set { Set(ref _IsHaveInspirationLink, value); } }
        #endregion

        #region 方法
        /// <summary>
        /// 获取资源信息
        /// </summary>
        /// <returns></returns>
        public ThingInfo GetThingInfo()
        {
            // Every call returns a new descriptor with DataType.Inspiration and class_id 0,
            // whatever this item holds.
            return new ThingInfo()
            {
                DataType = DataType.Inspiration,
                ResApiInfo = new ResApiInfo() { class_id = 0 },
            };
        }

        /// <summary>
        /// 获取所有的标签名称
        /// </summary>
        /// <returns></returns>
        public List<string> GetTagNames()
        {
            // Splitting is left to TagNode.SplitTagName, applied to the raw tags string of the
            // stored API record.
            return TagNode.SplitTagName(ApiInfo.tags);
        }
        #endregion
    }
}
