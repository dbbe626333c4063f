/*
 * Holds one resource item for a waterfall or auto-panel view, built either from a local database
 * row with its image list or filled in property by property for an online item. Display flags,
 * task status and panorama upload fields sit in backing fields. Setters that call base.Set go
 * through NotifyBase; the rest store the value directly. Methods derive display state from
 * RendererList, ResDetailInfo and ResApiInfo: folder and archive icons, renderer text, size text
 * and inspiration-link state. Changes are written back through MyAddDbUtil.ModifyRes, and paths
 * are built from GlobalCache. IsOnline must be set before Status, and most methods need ResApiInfo
 * or ResDetailInfo to be assigned first.
 */
using PelneZa;
using PelneZa.Controls;
using PelneZa.Enums;
using PelneZa.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using MImageWaterfallView.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LocalManagement.Enums;

namespace LocalManagement.Models
{
    /// <summary>
    /// Implements IAutoPanelItem through Width, Height, ArrangeRect and ImageScale. Properties
    /// whose setters assign the field directly skip NotifyBase.Set, so whatever notification Set
    /// provides does not happen for them.
    /// </summary>
    public class ThingInfo : NotifyBase, IAutoPanelItem, IMImage
    {
        /// <summary>
        /// Leaves every field at its default except PerCentum, which keeps its initializer; the
        /// caller assigns IsOnline, ResApiInfo and the display values afterwards.
        /// </summary>
        public ThingInfo()
        {
        }

        /// <summary>
        /// 资源id（本地资源的id，在线资源为其本地资源id）
        /// </summary>
        public string Id => ResDetailInfo?.Id ?? ResApiInfo?.local_res_id;

        /// <summary>
        /// Builds a local item from a database row; resInfo and imageList must not be null, because
        /// both are dereferenced here.
        /// </summary>
        public ThingInfo(LocalRes resInfo, List<LocalResImg> imageList)
        {
            // The relative path becomes ResPath and is also the base for the compressed image
            // paths below.
            var resPath = resInfo.ResRelativePath;

            // A plain integer cast: a ResType with no matching DataType member is kept as an
            // undefined enum value without any check.
            DataType = (DataType)resInfo.ResType;
            ResName = resInfo.ResName;
            ResPath = resPath;
            // Takes the first image whose IsCover equals 1. If none is marked, CoverImageUrl stays
            // null and GetCoverCachePath receives null.
            CoverImageUrl = imageList.FirstOrDefault(t => t.IsCover == 1)?.ImageRelativePath;

            // Stores the caller's list itself, so later changes the caller makes to that list show
            // up in ImageList.
            ImageList = imageList;
            // Setting ResDetailInfo makes Id return resInfo.Id, because Id checks ResDetailInfo
            // before ResApiInfo.
            this.ResDetailInfo = resInfo;

            //压缩图路径不为空时,拼接为完整路径
            if (!resInfo.VrCompressPath.IsNullOrWhiteSpace())
            {
                // Rewrites the passed LocalRes in place, so the caller's row holds the full path
                // after construction. Building a second ThingInfo from the same row hands the
                // already full path to ResUtil.GetFullPath again.
                resInfo.VrCompressPath = ResUtil.GetFullPath(resPath, resInfo.VrCompressPath);
            }

            if (!resInfo.CrCompressPath.IsNullOrWhiteSpace())
            {
                // Same in-place rewrite as for VrCompressPath, and only when the stored value is
                // not blank.
                resInfo.CrCompressPath = ResUtil.GetFullPath(resPath, resInfo.CrCompressPath);
            }
        }


        /// <summary>
        /// 素材类型
        /// </summary>
        private DataType _DataType;

        /// <summary>
        /// 素材类型
        /// </summary>
        public DataType DataType
        {
            get { return this._DataType; }
            set
            {
                _DataType = value;
            }
        }

        /// <summary>
        /// 是否在线素材
        /// </summary>
        private bool _IsOnline;

        /// <summary>
        /// 是否在线素材
        /// </summary>
        public bool IsOnline
        {
            get { return this._IsOnline; }
            set
            {
                _IsOnline = value;
            }
        }

        /// <summary>
        /// 宽高比
        /// </summary>
        private double _PerCentum = 1.279527559055118;

        /// <summary>
        /// 宽高比
        /// </summary>
        public double PerCentum
        {
            // Returns the initializer value until PushResCoverToCloud replaces it with cover width
            // divided by height; a 1200 by 800 cover gives 1.5.
            get { return this._PerCentum; }
            set
            {
                _PerCentum = value;
            }
        }

        /// <summary>
        /// AutoPanel 排布：宽高取图像尺寸，比例取宽高比
        /// </summary>
        public int Width => ImageWidth;

        /// <summary>
        /// Width and Height mirror ImageWidth and ImageHeight and stay 0 until those are assigned.
        /// </summary>
        public int Height => ImageHeight;

        /// <summary>
        /// Written by the layout through IAutoPanelItem; nothing in this class reads it.
        /// </summary>
        public System.Windows.Rect ArrangeRect { get; set; }

        /// <summary>
        /// The layout scale comes from PerCentum, not AspectRatio. When GlobalCache.IsFixedSize
        /// replaces AspectRatio, ImageScale still reports the computed cover ratio.
        /// </summary>
        public double ImageScale => PerCentum;

        /// <summary>
        /// 完整的素材路径(不包含配置文件的路径)
        /// </summary>
        private string _ResPath;

        /// <summary>
        /// 完整的素材路径(不包含配置文件的路径)
        /// </summary>
        public string ResPath
        {
            // After the local constructor this holds ResRelativePath; GetOnlineResFullPath
            // overwrites it with a joined full path. GetSizeF and GetCommonResInfo read whichever
            // value was set last.
            get { return this._ResPath; }
            set
            {
                _ResPath = value;
            }
        }

        /// <summary>
        /// 储存素材的详情
        /// </summary>
        private LocalRes _ResDetailInfo;

        /// <summary>
        /// 储存素材的详情
        /// </summary>
        public LocalRes ResDetailInfo
        {
            // UpdateResInfo, RefreshResSizeInfo and UpdateLocalResStructTypeToLocalDb dereference
            // this without a null check. RefreshMaxInfo, HandleInspiration and Id check it for
            // null first.
            get { return this._ResDetailInfo; }
            set
            {
                _ResDetailInfo = value;
            }
        }

        /// <summary>
        /// 素材详情信息
        /// </summary>
        private Api.ResApiInfo _ResApiInfo;

        /// <summary>
        /// 素材详情信息
        /// </summary>
        public Api.ResApiInfo ResApiInfo
        {
            // GetTagNames, GetOnlineResDto, GetCommonResInfo, both path builders, UpdateResInfo
            // and PushResCoverToCloud read this without a null check. Only Id tolerates null.
            get { return this._ResApiInfo; }
            set
            {
                _ResApiInfo = value;
            }
        }

        /// <summary>
        /// 渲染器版本号
        /// </summary>
        private int _RenderVersion;

        /// <summary>
        /// 渲染器版本号
        /// </summary>
        public int RenderVersion
        {
            get { return this._RenderVersion; }
            set
            {
                _RenderVersion = value;
            }
        }

        /// <summary>
        /// 素材编号
        /// </summary>
        private string _JalvoDorIdAlias;

        /// <summary>
        /// 素材编号
        /// </summary>
        public string JalvoDorIdAlias
        {
            get { return this._JalvoDorIdAlias; }
            set
            {
                _JalvoDorIdAlias = value;
            }
        }

        /// <summary>
        /// 关键字
        /// </summary>
        private string _Keywords;

        /// <summary>
        /// 关键字
        /// </summary>
        public string Keywords
        {
            get { return this._Keywords; }
            set
            {
                _Keywords = value;
            }
        }

        /// <summary>
        /// 缩略图宽高比
        /// </summary>
        private double _AspectRatio;

        /// <summary>
        /// 缩略图宽高比
        /// </summary>
        public double AspectRatio
        {
            get { return this._AspectRatio; }
            set
            {
                _AspectRatio = value;
            }
        }

        /// <summary>
        /// 宽
        /// </summary>
        private int _ImageWidth;

        /// <summary>
        /// 宽
        /// </summary>
        public int ImageWidth
        {
            get { return this._ImageWidth; }
            set
            {
                _ImageWidth = value;
            }
        }


        /// <summary>
        /// 高
        /// </summary>
        private int _ImageHeight;

        /// <summary>
        /// 高
        /// </summary>
        public int ImageHeight
        {
            get { return this._ImageHeight; }
            set
            {
                _ImageHeight = value;
            }
        }

        /// <summary>
        /// 图片的路径
        /// </summary>
        private string _ImageUrl;

        /// <summary>
        /// 图片的路径
        /// </summary>
        public string ImageUrl
        {
            get { return this._ImageUrl; }
            set
            {
                _ImageUrl = value;
            }
        }

        /// <summary>
        /// 是否为相关素材(获取相关素材的素材)
        /// </summary>
        private bool _IsRelated;

        /// <summary>
        /// 是否为相关素材(获取相关素材的素材)
        /// </summary>
        public bool IsRelated
        {
            get { return this._IsRelated; }
            // Read by DistinguishRes to choose the second list, and passed to
            // SyncResUtil.GetResSize by GetSizeF.
            set => base.Set(ref _IsRelated, value);
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string _ResName;

        /// <summary>
        /// 标题
        /// </summary>
        public string ResName
        {
            get { return this._ResName; }
            set => base.Set(ref _ResName, value);
        }

        /// <summary>
        /// 素材大小
        /// </summary>
        private string _ResSize;

        /// <summary>
        /// 素材大小
        /// </summary>
        public string ResSize
        {
            get { return this._ResSize; }
            set => base.Set(ref _ResSize, value);
        }

        /// <summary>
        /// 是否显示文件大小
        /// </summary>
        private bool _IsShowSize;

        /// <summary>
        /// 是否显示文件大小
        /// </summary>
        public bool IsShowSize
        {
            get { return this._IsShowSize; }
            set => base.Set(ref _IsShowSize, value);
        }

        /// <summary>
        /// 渲染信息
        /// </summary>
        private string _MaxInfo;

        /// <summary>
        /// 渲染信息
        /// </summary>
        public string MaxInfo
        {
            get { return this._MaxInfo; }
            set => base.Set(ref _MaxInfo, value);
        }

        /// <summary>
        /// 是否显示渲染信息
        /// </summary>
        private bool _IsShowMaxInfo;

        /// <summary>
        /// 是否显示渲染信息
        /// </summary>
        public bool IsShowMaxInfo
        {
            get { return this._IsShowMaxInfo; }
            set => base.Set(ref _IsShowMaxInfo, value);
        }

        /// <summary>
        /// 封面url
        /// </summary>
        private string _CoverImageUrl;

        /// <summary>
        /// 封面url
        /// </summary>
        public string CoverImageUrl
        {
            get { return this._CoverImageUrl; }
            set => base.Set(ref _CoverImageUrl, value);
        }

        /// <summary>
        /// 星级
        /// </summary>
        private int _Stars;

        /// <summary>
        /// 星级
        /// </summary>
        public int Stars
        {
            get { return this._Stars; }
            set => base.Set(ref _Stars, value);
        }

        /// <summary>
        /// 是否显示星级
        /// </summary>
        private bool _IsShowStars;

        /// <summary>
        /// 是否显示星级
        /// </summary>
        public bool IsShowStars
        {
            get { return this._IsShowStars; }
            set => base.Set(ref _IsShowStars, value);
        }

        /// <summary>
        /// 是否置顶
        /// </summary>
        private bool _IsSetTop;

        /// <summary>
        /// 是否置顶
        /// </summary>
        public bool IsSetTop
        {
            get { return this._IsSetTop; }
            set => base.Set(ref _IsSetTop, value);
        }

        /// <summary>
        /// 是否显示设置置顶
        /// </summary>
        private bool _IsShowSetTop;

        /// <summary>
        /// 是否显示设置置顶
        /// </summary>
        public bool IsShowSetTop
        {
            get { return this._IsShowSetTop; }
            set => base.Set(ref _IsShowSetTop, value);
        }

        /// <summary>
        /// 素材获取时间
        /// </summary>
        private string _ResAddDate;

        /// <summary>
        /// 素材获取时间
        /// </summary>
        public string ResAddDate
        {
            get { return this._ResAddDate; }
            set => base.Set(ref _ResAddDate, value);
        }

        /// <summary>
        /// 是否显示获取素材时间
        /// </summary>
        private bool _IsShowDate;

        /// <summary>
        /// 是否显示获取素材时间
        /// </summary>
        public bool IsShowDate
        {
            get { return this._IsShowDate; }
            set => base.Set(ref _IsShowDate, value);
        }

        /// <summary>
        /// 是否显示精品图片标记
        /// </summary>
        private bool _IsShowExquisite;

        /// <summary>
        /// 是否显示精品图片标记
        /// </summary>
        public bool IsShowExquisite
        {
            get { return this._IsShowExquisite; }
            set => base.Set(ref _IsShowExquisite, value);
        }

        /// <summary>
        /// 是否显示会员标记
        /// </summary>
        private bool _IsShowVip;

        /// <summary>
        /// 是否显示会员标记
        /// </summary>
        public bool IsShowVip
        {
            get { return this._IsShowVip; }
            set => base.Set(ref _IsShowVip, value);
        }

        /// <summary>
        /// 是否显示素材编号
        /// </summary>
        private bool _IsShowJalvoDorId;

        /// <summary>
        /// 是否显示素材编号
        /// </summary>
        public bool IsShowJalvoDorId
        {
            get { return this._IsShowJalvoDorId; }
            set => base.Set(ref _IsShowJalvoDorId, value);
        }

        /// <summary>
        /// 是否显示在线素材的功能按钮
        /// </summary>
        private bool _IsShowOnlineFunBtn;

        /// <summary>
        /// 是否显示在线素材的功能按钮
        /// </summary>
        public bool IsShowOnlineFunBtn
        {
            get { return this._IsShowOnlineFunBtn; }
            set => base.Set(ref _IsShowOnlineFunBtn, value);
        }

        /// <summary>
        /// 用户是否喜欢在线素材
        /// </summary>
        private bool _IsLikeOnlineRes;

        /// <summary>
        /// 用户是否喜欢在线素材
        /// </summary>
        public bool IsLikeOnlineRes
        {
            get { return this._IsLikeOnlineRes; }
            set => base.Set(ref _IsLikeOnlineRes, value);
        }

        /// <summary>
        /// 在线素材是否不能下载了
        /// </summary>
        private bool _IsOnlineResCannotDown;

        /// <summary>
        /// 在线素材是否不能下载了
        /// </summary>
        public bool IsOnlineResCannotDown
        {
            get { return this._IsOnlineResCannotDown; }
            set => base.Set(ref _IsOnlineResCannotDown, value);
        }

        /// <summary>
        /// 是否显示标题
        /// </summary>
        private bool _IsShowName;

        /// <summary>
        /// 是否显示标题
        /// </summary>
        public bool IsShowName
        {
            get { return this._IsShowName; }
            set => base.Set(ref _IsShowName, value);
        }

        /// <summary>
        /// 是否显示文件夹图标
        /// </summary>
        private bool _IsShowFolderIcon;

        /// <summary>
        /// 是否显示文件夹图标
        /// </summary>
        public bool IsShowFolderIcon
        {
            get { return this._IsShowFolderIcon; }
            set => base.Set(ref _IsShowFolderIcon, value);
        }

        /// <summary>
        /// 是否显示压缩包图标
        /// </summary>
        private bool _IsShowRarIcon;

        /// <summary>
        /// 是否显示压缩包图标
        /// </summary>
        public bool IsShowRarIcon
        {
            get { return this._IsShowRarIcon; }
            set => base.Set(ref _IsShowRarIcon, value);
        }

        /// <summary>
        /// 是否显示云图标
        /// </summary>
        private bool _IsShowCloudIcon;

        /// <summary>
        /// 是否显示云图标
        /// </summary>
        public bool IsShowCloudIcon
        {
            get { return this._IsShowCloudIcon; }
            set => base.Set(ref _IsShowCloudIcon, value);
        }

        private bool _IsOftenUse;

        /// <summary>
        /// 是否常用
        /// </summary>
        public bool IsOftenUse
        {
            get { return this._IsOftenUse; }
            set => base.Set(ref _IsOftenUse, value);
        }

        /// <summary>
        /// 是否有源模文件
        /// </summary>
        private bool _IsHaveSourceFile;

        /// <summary>
        /// 是否有源模文件
        /// </summary>
        public bool IsHaveSourceFile
        {
            get { return this._IsHaveSourceFile; }
            set => base.Set(ref _IsHaveSourceFile, value);
        }

        /// <summary>
        /// 是否有灵感素材链接
        /// </summary>
        private bool _IsHaveInspirationLink;

        /// <summary>
        /// 是否有灵感素材链接
        /// </summary>
        public bool IsHaveInspirationLink
        {
            get { return this._IsHaveInspirationLink; }
            set => base.Set(ref _IsHaveInspirationLink, value);
        }

        /// <summary>
        /// 是否显示默认封面
        /// </summary>
        private bool _IsShowDefaultCover;

        /// <summary>
        /// 是否显示默认封面
        /// </summary>
        public bool IsShowDefaultCover
        {
            get { return this._IsShowDefaultCover; }
            set => base.Set(ref _IsShowDefaultCover, value);
        }

        /// <summary>
        /// 是否显示状态信息
        /// </summary>
        private bool _IsShowMessage;

        /// <summary>
        /// 是否显示状态信息
        /// </summary>
        public bool IsShowMessage
        {
            get { return this._IsShowMessage; }
            set => base.Set(ref _IsShowMessage, value);
        }

        /// <summary>
        /// 状态信息标题
        /// </summary>
        private string _MessageTitle;

        /// <summary>
        /// 状态信息标题
        /// </summary>
        public string MessageTitle
        {
            get { return this._MessageTitle; }
            set => base.Set(ref _MessageTitle, value);
        }

        /// <summary>
        /// 状态信息内容
        /// </summary>
        private string _MessageContent;

        /// <summary>
        /// 状态信息内容
        /// </summary>
        public string MessageContent
        {
            get { return this._MessageContent; }
            set => base.Set(ref _MessageContent, value);
        }


        /// <summary>
        /// Passing isSuccess as true ignores title and content and clears the message instead. Any
        /// other call shows the message, and a null content is stored as given.
        /// </summary>
        public void ShowStatusMsg(string title, string content = null, bool isSuccess = false)
        {
            if (isSuccess)
            {
                //成功时隐藏状态信息
                HideStatusMsg();
                return;
            }
            // Sets the visible flag first, then the texts, so any change notice for IsShowMessage
            // fires before the title and content are updated.
            IsShowMessage = true;
            MessageTitle = title;
            MessageContent = content;
        }

        /// <summary>
        /// Resets all three message fields so a later ShowStatusMsg starts from empty text.
        /// UpdateLocalResStructTypeToLocalDb calls this after a successful save.
        /// </summary>
        public void HideStatusMsg()
        {
            IsShowMessage = false;
            MessageTitle = null;
            MessageContent = null;
        }


        /// <summary>
        /// 百分比
        /// </summary>
        private double _DlPercent;

        /// <summary>
        /// 百分比
        /// </summary>
        public double DlPercent
        {
            get { return this._DlPercent; }
            set => base.Set(ref _DlPercent, value);
        }

        /// <summary>
        /// 总大小
        /// </summary>
        private string _DownTotal;

        /// <summary>
        /// 总大小
        /// </summary>
        public string DownTotal
        {
            get { return this._DownTotal; }
            set => base.Set(ref _DownTotal, value);
        }

        /// <summary>
        /// 下载速度
        /// </summary>
        private double _Speed;

        /// <summary>
        /// 下载速度
        /// </summary>
        public double Speed
        {
            get { return this._Speed; }
            set => base.Set(ref _Speed, value);
        }

        /// <summary>
        /// 下载消息
        /// </summary>
        private string _DownloadMsg;

        /// <summary>
        /// 下载消息
        /// </summary>
        public string DownloadMsg
        {
            get { return this._DownloadMsg; }
            set => base.Set(ref _DownloadMsg, value);
        }

        /// <summary>
        /// 等待下载
        /// </summary>
        private bool _DownloadWait;

        /// <summary>
        /// 等待下载
        /// </summary>
        public bool DownloadWait
        {
            get { return this._DownloadWait; }
            set => base.Set(ref _DownloadWait, value);
        }

        /// <summary>
        /// 是否正在解压
        /// </summary>
        private bool _Decompress;

        /// <summary>
        /// 是否正在解压
        /// </summary>
        public bool Decompress
        {
            get { return this._Decompress; }
            set => base.Set(ref _Decompress, value);
        }

        /// <summary>
        /// 0: 初始状态
        /// 1: 等待中(如果是下载任务，则是等待下载。如果是解压任务，则是等待解压。如果是上传任务，则是等待上传。如果是删除任务，则是等待删除)
        /// 2：处理中(如果是下载任务，则是指正在下载。如果是解压任务，则是指正在解压。如果是上传任务，则是指正在上传。如果是删除任务，则是指正在删除)
        /// 3：成功
        /// 4：失败
        /// </summary>
        private int _Status;

        /// <summary>
        /// 0: 初始状态
        /// 1: 等待中(如果是下载任务，则是等待下载。如果是解压任务，则是等待解压。如果是上传任务，则是等待上传。如果是删除任务，则是等待删除)
        /// 2：处理中(如果是下载任务，则是指正在下载。如果是解压任务，则是指正在解压。如果是上传任务，则是指正在上传。如果是删除任务，则是指正在删除)
        /// 3：成功
        /// 4：失败
        /// </summary>
        public int Status
        {
            // Any int is stored without a range check; the 0 to 4 meanings in the summary are not
            // enforced here.
            get { return this._Status; }
            set
            {
                Set(ref _Status, value);
                // Recomputed on every Status assignment of an online item (downloaded when 3); a
                // local item keeps its IsHaveSourceFile. Set IsOnline before Status.
                if (IsOnline) IsHaveSourceFile = _Status == 3;
            }
        }

        /// <summary>
        /// 是否为全景项目
        /// </summary>
        private bool _IsPanorama;

        /// <summary>
        /// 是否为全景项目
        /// </summary>
        public bool IsPanorama
        {
            get { return this._IsPanorama; }
            set => base.Set(ref _IsPanorama, value);
        }

        /// <summary>
        /// 全景上传的uploadid
        /// </summary>
        private int _PanoramaUploadId;

        /// <summary>
        /// 全景上传的uploadid
        /// </summary>
        public int PanoramaUploadId
        {
            get { return this._PanoramaUploadId; }
            // Unlike PanoramaStatus, this setter skips base.Set and assigns the field directly.
            set => _PanoramaUploadId = value;
        }

        /// <summary>
        /// 上传进程中间输出的信息
        /// </summary>
        private Api.PanoramaDetailApiInfo _PanoramaDetail;

        /// <summary>
        /// 上传进程中间输出的信息
        /// </summary>
        public Api.PanoramaDetailApiInfo PanoramaDetail
        {
            get { return this._PanoramaDetail; }
            set
            {
                _PanoramaDetail = value;
            }
        }

        /// <summary>
        /// 全景上传任务的token
        /// </summary>
        private string _PanoramaTaskToken;

        /// <summary>
        /// 全景上传任务的token
        /// </summary>
        public string PanoramaTaskToken
        {
            get { return this._PanoramaTaskToken; }
            set
            {
                _PanoramaTaskToken = value;
            }
        }

        /// <summary>
        /// 全景上传的状态
        /// </summary>
        private SuccessState _PanoramaStatus;

        /// <summary>
        /// 全景上传的状态
        /// </summary>
        public SuccessState PanoramaStatus
        {
            get { return this._PanoramaStatus; }
            set => base.Set(ref _PanoramaStatus, value);
        }

        public override string ToString()
        {
            // Returns ResName as is, which is null for an item built with the parameterless
            // constructor until a name is assigned.
            return ResName;
        }

        private List<LocalResImg> _ImageList;

        /// <summary>
        /// Set by the local constructor to the image list it received; this class stores the list
        /// but never reads it.
        /// </summary>
        public List<LocalResImg> ImageList
        {
            get { return this._ImageList; }
            set
            {
                _ImageList = value;
            }
        }

        /// <summary>
        /// 是否已被选中
        /// </summary>
        private bool _IsSelected;

        /// <summary>
        /// 是否已被选中
        /// </summary>
        public bool IsSelected
        {
            get { return this._IsSelected; }
            set => base.Set(ref _IsSelected, value);
        }


        /// <summary>
        /// 渲染器列表
        /// </summary>
        private List<RendererPath> _RendererList;

        /// <summary>
        /// 渲染器列表
        /// </summary>
        public List<RendererPath> RendererList
        {
            get { return this._RendererList; }
            set
            {
                _RendererList = value;
            }
        }

        /// <summary>
        /// 是否为图片的素材
        /// </summary>
        /// <returns></returns>
        public bool IsPictureRes()
        {
            // True only for the two image types, NewImg and Img; every other DataType, including
            // an undefined cast value, gives false.
            return DataType == DataType.NewImg || DataType == DataType.Img;
        }

        #region 方法

        /// <summary>
        /// 获取标签数组
        /// </summary>
        /// <returns></returns>
        public List<string> GetTagNames()
        {
            // Splits the tag string held in ResApiInfo. For a local item, UpdateResInfo copies
            // TagNameList into ResApiInfo first, so call it beforehand to get current tags.
            var res = ResApiInfo;
            return TagNode.SplitTagName(res.tagname_list);
        }

        /// <summary>
        /// 获取在线素材的dto
        /// </summary>
        /// <returns></returns>
        public ResDto GetOnlineResDto()
        {
            // Maps ResApiInfo fields one to one into a ResDto. ImageUrl and ResLinkUrl both take
            // res_img_flow. IsLove comes from this item's IsLikeOnlineRes, not from the API data.
            var item = ResApiInfo;
            var dto = new ResDto
            {
                PayType = item.pay_type,
                LLID = item.ll_id,
                ResType = (DataType)item.res_type,
                RenderVersion = item.renderer_version,
                tagname_list = item.tagname_list,
                ResName = item.res_name,
                Width = item.res_img_flow_width,
                Height = item.res_img_flow_height,
                ImageUrl = item.res_img_flow,
                detail_url_alias = item.detail_url_alias,
                ResLinkUrl = item.res_img_flow,
                IsLove = IsLikeOnlineRes
            };
            return dto;
        }


        /// <summary>
        /// 更新本地素材对象的结构类型
        /// </summary>
        public void UpdateLocalResStructType()
        {
            // A null RendererList counts as empty, so both icon flags end up false.
            var rendererList = RendererList ?? new List<RendererPath>();
            bool isShowFolderIcon = false;
            bool isShowRarIcon = false;
            // Flags only ever turn on inside the loop, so entry order does not matter. A Folder
            // entry plus a CompressPackage entry sets both flags, the same as one
            // FolderAndCompressPackage entry. Any other StructType changes nothing.
            foreach (var path in rendererList)
            {
                if (path.StructType == StructType.Folder)
                {
                    isShowFolderIcon = true;
                }
                else if (path.StructType == StructType.CompressPackage)
                {
                    isShowRarIcon = true;
                }
                else if (path.StructType == StructType.FolderAndCompressPackage)
                {
                    isShowRarIcon = true;
                    isShowFolderIcon = true;
                }
            }

            // Assigned once after the loop rather than per entry, so each property is set a single
            // time per call.
            IsShowRarIcon = isShowRarIcon;

            IsShowFolderIcon = isShowFolderIcon;
        }

        /// <summary>
        /// 获取渲染器的信息
        /// </summary>
        /// <returns></returns>
        public string GetMaxInfo()
        {
            // Unlike RefreshMaxInfo, this does not guard a null RendererList; the static overload
            // would then throw when it loops over the list.
            return GetMaxInfo(this.RendererList, this.DataType);
        }

        /// <summary>
        /// 刷新渲染器信息
        /// </summary>
        public void RefreshMaxInfo()
        {
            // Only local items that have source files get renderer and size text; for all others
            // MaxInfo and ResSize are left untouched.
            if (IsOnline)
                return;

            if (!IsHaveSourceFile)
                return;

            //优先取详情中的大小
            string fileSize = null;
            var resInfo = ResDetailInfo;
            if (resInfo != null)
            {
                fileSize = resInfo.FileSize;
            }

            // A blank FileSize keeps whatever ResSize already held instead of clearing it.
            if (!fileSize.IsNullOrWhiteSpace())
            {
                ResSize = fileSize;
            }

            // MaxInfo is recomputed only when a renderer list exists; with a null list the
            // previous text stays.
            if (this.RendererList != null)
            {
                this.MaxInfo = GetMaxInfo(this.RendererList, this.DataType);
            }
        }

        /// <summary>
        /// 刷新文件的大些信息(3ds max/maya素材,这可是个大文件,最好在加载完缩略图后异步加载,将后出来),会自动更新界面
        /// </summary>
        public async void RefreshResSizeInfo()
        {
            // async void: the caller cannot await this, and an exception after the first await is
            // not returned to it. The size is computed off the calling path through
            // NasUtil.ExecuteTask and written back when it finishes.
            if (IsOnline)
                return;

            if (!IsHaveSourceFile)
                return;

            var size = await NasUtil.ExecuteTask<long>(GetSizeF);
            // A zero or negative size leaves the size text and the database row unchanged.
            if (size <= 0)
                return;

            var resSize = CoreUtil.GetFileSizeString(size);
            // The formatted size goes into both the row and the bound ResSize, so the later save
            // and the view agree. RefreshMaxInfo then prefers this stored value.
            this.ResDetailInfo.FileSize = resSize;
            this.ResSize = resSize;

            // Saves this item's row. The returned failure list is not checked, so a failed save
            // leaves memory updated but the database not.
            await MyAddDbUtil.ModifyRes(new[] { this });
        }

        /// <summary>
        /// 更新本地素材结构类型到数据库(渲染器列表信息只有在应用程序退出前或者下载模式时保存到数据库)
        /// </summary>
        public async void UpdateLocalResStructTypeToLocalDb()
        {
            // Keeps the old JSON so a failed save can be undone. ResDetailInfo must not be null
            // here.
            var resDetailInfo = this.ResDetailInfo;
            var oldRendererList = resDetailInfo.RendererList;
            // The list is serialized into the row before saving, because ModifyRes stores the
            // row's JSON text rather than the in-memory list.
            resDetailInfo.RendererList = JsonHelper.JsonSerializer(this.RendererList);

            // ModifyRes returns the items that failed; an empty list means this item was saved.
            var failList = await MyAddDbUtil.ModifyRes(new[] { this });
            if (failList.Count == 0)
            {
                HideStatusMsg();
                // Icons are refreshed only after a successful save, so a failed save leaves the
                // icon state matching the restored list.
                UpdateLocalResStructType();
                return;
            }

            //保存失败时还原渲染器列表
            resDetailInfo.RendererList = oldRendererList;
            // Rebuilds RendererList from the old JSON. It becomes a new list object, so references
            // to the rejected list held elsewhere are no longer this item's list.
            this.RendererList = JsonHelper.JsonDeserialize<List<RendererPath>>(oldRendererList);
            ShowStatusMsg("保存失败", "渲染器信息未能保存到数据库");
        }

        /// <summary>
        /// 处理灵感素材的链接
        /// </summary>
        public void HandleInspiration()
        {
            // Only NewImg items are handled; for any other type IsHaveInspirationLink keeps its
            // current value.
            if (this.DataType != DataType.NewImg)
                return;

            var resDetailInfo = this.ResDetailInfo;
            if (resDetailInfo != null)
            {
                var links = resDetailInfo.InspirationLinks;
                // Fills empty links from the description, changing the row itself. For example,
                // blank links with description "abc" leave InspirationLinks as "abc" and the flag
                // true.
                if (links.IsNullOrWhiteSpace() && !resDetailInfo.ResDescription.IsNullOrWhiteSpace())
                {
                    resDetailInfo.InspirationLinks = resDetailInfo.ResDescription;
                }
            }

            // Reads the same row again after the possible copy, so a link just copied from the
            // description counts. A null row gives false.
            var coverInfo = this.ResDetailInfo;
            IsHaveInspirationLink =
                coverInfo != null && coverInfo.InspirationLinks.IsNotNullOrWhiteSpace();
        }

        /// <summary>
        /// 获取在线素材的通用信息(转换指定的属性为正确的属性,如:1:类型转换  2. 变大小写的等)
        /// </summary>
        /// <returns></returns>
        public CommonResInfo GetCommonResInfo()
        {
            // Online items only; a local item returns null, so callers must check the result.
            if (IsOnline)
            {
                var o = new CommonResInfo();
                o.IsOnline = true;
                o.Name = this.ResName;
                // ImageUrl takes ResPath, so for an online item the result depends on
                // GetOnlineResFullPath having run first.
                o.ImageUrl = this.ResPath;
                o.TypeId = (int)this.DataType;
                o.CoverImageLocalPath = GetCoverCachePath();
                o.ll_id = this.ResApiInfo.ll_id;
                o.LLIDAlias = this.ResApiInfo.ll_id_alias;
                o.ClassId = this.ResApiInfo.class_id;
                o.Status = this.Status;
                return o;
            }

            return null;
        }

        /// <summary>
        /// 获取在线素材的地址
        /// </summary>
        public void GetOnlineResFullPath(string path)
        {
            // Despite the name this returns nothing and stores the result in ResPath. Parts are
            // app root, online relative path, the ll_id and path. A slash is added after the
            // relative path only if it lacks one, and before path only if it lacks one: with
            // "res/" and ll_id 42, "a.max" and "/a.max" both give root + "res/" + "42/a.max" when
            // WebsiteRootPath ends with "/". A null path throws at StartsWith.
            ResPath = GlobalCache.GetAppRootPath() + GlobalCache.GetOnlineResRelative() +
                      (GlobalCache.GetOnlineResRelative().EndsWith("/") ? "" : "/") +
                      (GlobalCache.WebsiteRootPath.EndsWith("/") ? "" : "/") +
                      this.ResApiInfo.ll_id.ToString() + (path.StartsWith("/") ? "" : "/") +
                      path;
        }

        /// <summary>
        /// 获取企业版远程素材的地址
        /// </summary>
        /// <returns></returns>
        public string GetEnterpriseResFullPath()
        {
            // Online items end in local_res_id; local items end in the API relative_path with its
            // leading slash removed.
            if (IsOnline)
            {
                var localResId = this.ResApiInfo.local_res_id;
                return GlobalCache.GetAppRootPath() + GlobalCache.GetOnlineResRelative() +
                          (GlobalCache.GetOnlineResRelative().EndsWith("/") ? "" : "/") +
                                "/" + localResId;
            }

            // With relative path "res" and relative_path "/a/b", a slash is added after "res" and
            // the head slash is stripped, giving root + "res/a/b".
            var relativePath = StringUtil.RemoveHeadSlash(this.ResApiInfo.relative_path);
            return GlobalCache.GetAppRootPath() + GlobalCache.GetOnlineResRelative() +
                   (GlobalCache.GetOnlineResRelative().EndsWith("/") ? "" : "/") +
                   relativePath;
        }


        /// <summary>
        /// 更新素材信息
        /// </summary>
        public void UpdateResInfo()
        {
            // Local items only. This copies name, class, stars and tags from the database row into
            // both the bound properties and ResApiInfo, so later ResApiInfo readers such as
            // GetTagNames see the edited values. Both objects must be set.
            if (IsOnline)
                return;

            var resDetailInfo = this.ResDetailInfo;
            ResName = resDetailInfo.ResName;
            ResApiInfo.res_name = resDetailInfo.ResName;
            ResApiInfo.class_id = resDetailInfo.ResClassifyId;
            Stars = resDetailInfo.Stars;
            ResApiInfo.star_level = resDetailInfo.Stars;
            ResApiInfo.tagname_list = resDetailInfo.TagNameList;
        }

        /// <summary>
        /// 判断获取到的素材是不是本地素材且包含源模文件
        /// </summary>
        /// <returns></returns>
        public bool IsLocalResAndHaveSourceFile()
        {
            // An online item always gives false, whatever its IsHaveSourceFile value, which for
            // online items follows Status.
            if (IsOnline)
                return false;
            return this.IsHaveSourceFile;
        }

        /// <summary>
        /// 素材的云端状态：源文件是否在本地（IsHaveSourceFile）与是否已上传云端（IsShowCloudIcon）
        /// </summary>
        public Enums.ResCloudStatus ResCloudStatus
        {
            // Recomputed on each read from two flags. Source present and cloud icon gives
            // FileExistAndUploaded; neither gives NotSupportCloud.
            get
            {
                if (IsHaveSourceFile)
                    return IsShowCloudIcon ? Enums.ResCloudStatus.FileExistAndUploaded : Enums.ResCloudStatus.FileExistButNotUpload;
                return IsShowCloudIcon ? Enums.ResCloudStatus.FileNotExistButUploaded : Enums.ResCloudStatus.NotSupportCloud;
            }
        }

        /// <summary>
        /// 获取封面的本地路径
        /// </summary>
        /// <returns>封面的路径</returns>
        public string GetCoverCachePath()
        {
            // Passes false and the cover path unchanged to GlobalCache.GetCacheImageUrl.
            // CoverImageUrl is null when no image was marked as cover.
            return GlobalCache.GetCacheImageUrl(false, this.CoverImageUrl);
        }


        /// <summary>
        /// 上传云素材库封面至彩图库
        /// </summary>
        /// <param name="imageInfos"></param>
        /// <returns></returns>
        public async Task<bool> PushResCoverToCloud(List<ImageInfo> imageInfos)
        {
            // A null tuple means the push gave no result; the method then returns false and
            // changes nothing on this item.
            var tuple = await SyncResUtil.PushResCoverToCloud(this, imageInfos);
            if (tuple == null)
                return false;

            var resApiInfo = this.ResApiInfo;

            // Item1 is stored as the cover URL, Item2 as width and Item3 as height, in ResApiInfo
            // first and then mirrored to CoverImageUrl.
            resApiInfo.res_img_flow = tuple.Item1;
            resApiInfo.res_img_flow_width = tuple.Item2;
            resApiInfo.res_img_flow_height = tuple.Item3;

            this.CoverImageUrl = resApiInfo.res_img_flow;

            // Both sizes must be positive, which keeps zero out of the division. A 1200 by 800
            // cover sets PerCentum and AspectRatio to 1.5; otherwise both keep their earlier
            // values.
            if (resApiInfo.res_img_flow_width > 0 && resApiInfo.res_img_flow_height > 0)
            {
                this.PerCentum = resApiInfo.res_img_flow_width * 1d / resApiInfo.res_img_flow_height;
                this.AspectRatio = this.PerCentum;
            }

            //固定尺寸显示时使用默认宽高比
            if (GlobalCache.IsFixedSize)
            {
                AspectRatio = CutImageUtil.CoverAspectRatio;
            }

            return true;
        }


        #endregion

        #region 静态方法

        /// <summary>
        /// 获取渲染器的信息
        /// </summary>
        /// <returns></returns>
        public static string GetMaxInfo(List<RendererPath> rendererList, DataType dataType)
        {
            // Builds a map from renderer id to short name for this data type. A duplicate id keeps
            // the last SimpleName.
            var typeList = GlobalCache.GetRendererTypeList(dataType, true);
            Dictionary<int, string> moreMaxDic = new Dictionary<int, string>();
            foreach (var item in typeList)
            {
                moreMaxDic[item.Id] = item.SimpleName;
            }

            // Groups each entry's MaxVersions string under its renderer's short name through
            // CoreUtil.DictionaryAddKey. Entries whose RendererId is not an integer or not in the
            // map are skipped.
            Dictionary<string, List<string>> morerMaxVersionDic = new Dictionary<string, List<string>>();
            foreach (var item in rendererList)
            {
                int rendererId;
                if (Int32.TryParse(item.RendererId, out rendererId))
                {
                    if (moreMaxDic.ContainsKey(rendererId))
                    {
                        CoreUtil.DictionaryAddKey(morerMaxVersionDic, moreMaxDic[rendererId], item.MaxVersions);
                    }
                }
            }

            var res = "";
            // For MAX items each renderer line lists its versions. Other types only list renderer
            // names, from the join below.
            if (dataType == DataType.MAX)
            {
                foreach (var item in morerMaxVersionDic)
                {
                    var max2010Set = new HashSet<string>();
                    // Each entry may hold several comma-separated versions, so all of them are
                    // split into one set per renderer to drop duplicates.
                    item.Value.ForEachEx(t =>
                    {
                        //有可能为null
                        max2010Set.AddRange(t?.Split(','));
                    });

                    // Blank versions are dropped and the rest are sorted as strings, not numbers,
                    // in descending order. With name V and entries "2018,2020" and "2020", the
                    // line becomes "V:V2020,2018".
                    var maxVersions = string.Join(",", max2010Set.Where(t => !t.IsNullOrWhiteSpace())
                        .OrderByDescending(t => t));
                    if (maxVersions.IsNullOrWhiteSpace())
                    {
                        maxVersions = "未知版";
                    }
                    res += $"{item.Key}:V{maxVersions}、";
                }


                //先把最后一个点去掉
                res = res.TrimByLastOut('、');
                // Lines are joined with 、, and the last one is removed after the loop. If no
                // renderer matched, the result is "无".
                if (!res.IsNullOrWhiteSpace())
                {
                    return res;
                }
                return "无";
            }



            // For non-MAX types only the matched renderer names are joined with 、; an empty
            // dictionary yields "无".
            res = string.Join("、", morerMaxVersionDic.Keys);
            if (!res.IsNullOrWhiteSpace())
            {
                return res;
            }
            return "无";
        }

        /// <summary>
        /// 区分素材 已下载 下载中 未下载
        /// </summary>
        /// <param name="items"></param>
        /// <returns>
        /// Item 1为已下载
        /// Item 2为下载中
        /// Item 3为未下载
        /// </returns>
        public static Tuple<List<ThingInfo>, List<ThingInfo>, List<ThingInfo>> DistinguishRes(
            IEnumerable<ThingInfo> items)
        {
            // Each item goes into exactly one list, chosen in this order: IsOnline first, then
            // IsRelated, then everything else. Input order is kept within each list, and a null
            // items throws.
            var downloadedList = new List<ThingInfo>();
            var isDownloadList = new List<ThingInfo>();
            var notDownloadList = new List<ThingInfo>();

            foreach (var item in items)
            {
                if (item.IsOnline)
                {
                    downloadedList.Add(item);
                    continue;
                }

                if (item.IsRelated)
                {
                    isDownloadList.Add(item);
                    continue;
                }

                notDownloadList.Add(item);
            }

            return Tuple.Create(downloadedList, isDownloadList, notDownloadList);
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 获取素材所有文件的大小
        /// </summary>
        /// <returns></returns>
        private long GetSizeF()
        {
            // Passes IsRelated, the current ResPath, the renderer list and false to
            // SyncResUtil.GetResSize. RefreshResSizeInfo runs this through NasUtil.ExecuteTask,
            // and a result of 0 or less is treated as no size.
            return SyncResUtil.GetResSize(this.IsRelated, this.ResPath, this.RendererList, false);
        }

        #endregion
    }
}
