using System.ComponentModel;

namespace LocalManagement.Enums
{
    /// <summary>
    /// 行为指定
    /// </summary>
    public enum BehaviorUid
    {
        /// <summary>
        /// 选择资源类型按钮
        /// </summary>
        [Description("69efa0158d9b4646ac668de47ae54f7e")]
        ResDataType,
        /// <summary>
        /// 打开筛选界面
        /// </summary>
        [Description("55c82394bacb438da5a4526ff9dd6eb5")]
        OpenFilterView,
        /// <summary>
        /// 文件筛选
        /// </summary>
        [Description("f5b7f5fa0845467eb6de6a889d1e463c")]
        FileFilterView,
        /// <summary>
        /// 渲染器筛选
        /// </summary>
        [Description("12da3d18aa194564bdb5b4d61f82c9a1")]
        RendererFilterView,
        /// <summary>
        /// 风格筛选
        /// </summary>
        [Description("c9a380464de24eb8b90a61a48d900d93")]
        StyleFilterView,
        /// <summary>
        /// 标签筛选
        /// </summary>
        [Description("2434fc93d54a4319b8b8e61de38e3b6f")]
        TagFilterView,
        /// <summary>
        /// 星级筛选
        /// </summary>
        [Description("b0b15b161bfa4341a1601a74b2ae675e")]
        StarFilterView,
        /// <summary>
        /// 排序方法页调用
        /// 比如新增/修改风格排序
        /// </summary>
        [Description("a5ec02a5bcc540d695a0cc55e1167d1a")]
        SortFilterView,
        /// <summary>
        /// 习惯筛选
        /// </summary>
        [Description("e860d323c009412f9f9c84ed285f4aa2")]
        HabitFilterView,
        /// <summary>
        /// 以图搜图按键
        /// </summary>
        [Description("abfa8278fdf24843b64f9bc6ba6046a0")]
        SearchPicBtn,
        /// <summary>
        /// 搜索关键字按钮
        /// </summary>
        [Description("1f2e6bb58c104bab83a4b5234526ada5")]
        SearchKeywordBtn,
        /// <summary>
        /// 改变缩略图高度
        /// </summary>
        [Description("ab64772e67624972a688e035187dfde4")]
        ChangeImageItemHeight,
        /// <summary>
        /// 新增资源按钮
        /// </summary>
        [Description("014f9dfbcbba4fb581531034a5073d36")]
        AddResBtn,
        /// <summary>
        /// 刷新按钮
        /// </summary>
        [Description("56323914162342e385626f16357c4233")]
        RefreshResListBtn,
        /// <summary>
        /// 设置常用资源类型按钮
        /// </summary>
        [Description("625ac70b212a4ed295bb8d7ac4b5b8e9")]
        SetFrequentlyUsedDataTypeBtn,
        /// <summary>
        /// 列表视图双击将打开资源文件夹
        /// </summary>
        [Description("b389e68dcb994c1d8be3c5a6bc26058a")]
        DoubleClickImage,
        /// <summary>
        /// 在线资源讨论按钮
        /// </summary>
        [Description("0b9ab218edbc4eb0985c19c14e00730f")]
        ResListViewLike,
        /// <summary>
        /// ui列表视图的弹出菜单比对按钮调用
        /// </summary>
        [Description("f69b1a00237b40ed86c0d7a51ea6d325")]
        ResListViewCompare,
        /// <summary>
        /// ui列表视图的弹出菜单收藏按钮调用
        /// </summary>
        [Description("10faeff334564f11929ba921ca9fbd60")]
        ResListViewCollect,
        /// <summary>
        /// 在线资源镜像下载按钮
        /// </summary>
        [Description("84139fbb54664ed8819580779b487600")]
        ResListViewDownload,
        /// <summary> SaveResRightItemInfo_OpenRightMenu
        /// 鼠标右键检索到数据后弹出右键菜单
        /// </summary>
        [Description("7af67ef38ead44cbb52c8f97b0656526")]
        OpenRightMenu,
        /// <summary> SaveResLeftItemView_UIElementMouseLeftButtonUp
        /// 点击分类
        /// </summary>
        [Description("ef2c14724d3248b794da4aff753bfdc5")]
        ClickClassify,
        /// <summary> DetailViewModel_DetailViewDoubleClick
        /// 双击打开详情界面的文件夹
        /// </summary>
        [Description("7cd8d79c02374667ae793d5a45d27c27")]
        DetailViewDoubleClick,
        /// <summary> DetailViewModel_DetailViewSearchPicBtn
        /// 搜图按钮
        /// </summary>
        [Description("6243906efbbd486c9fdc6cd094490b77")]
        DetailViewSearchPicBtn,
        /// <summary> DetailViewModel_DetailViewDownResFromCloudBtn
        /// 从云端下载资源
        /// </summary>
        [Description("72c27f5e20f844df9e228f26863f6580")]
        DetailViewDownResFromCloudBtn,
        /// <summary> DetailViewModel_DetailViewUploadToCloudBtn
        /// 将资源上传到云端
        /// </summary>
        [Description("baa7e318a1a8404784bfea17de88f688")]
        DetailViewUploadToCloudBtn
    }
}
