/*
 * Holds the state behind the inspiration image list's filter bar, with four filters: color, size,
 * tag and sort. LoadData creates the tag, size and sort view models and hooks ChangeText onto each
 * one's ExecuteSelect, so a selection in a child pushes its display text back here. Each text
 * setter derives the matching IsFilter flag, and the IsCheck setters log a user-behavior event
 * when switched on. The reset methods clear one child or all four. All but ResetValue then ask the
 * content panel for this data type to rebuild its image list.
 */
using LocalManagement.Interfaces;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.V2;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;

namespace LocalManagement.ViewModels.V2.Inspiration.InsImageListContent.Filter
{
    /// <summary>
    /// 筛选项
    /// </summary>
    public class InsFilterBaseViewModel : PelneZa.ScreenEx
    {
        #region 参数

        /// <summary>
        /// DataType
        /// </summary>
        private readonly PelneZa.DataType _dataType;
        /// <summary>
        /// Passed into the tag and sort view models and used as the key for finding the content
        /// panel to refresh, so it ties this filter bar to one data type's panel.
        /// </summary>
        private PelneZa.DataType DataType => _dataType;

        /// <summary>
        /// 颜色
        /// </summary>
        private ColorViewModel _colorViewModel;
        /// <summary>
        /// LoadData does not create this one, unlike the other three, so it stays null until
        /// assigned through this setter; every method here null-checks it before use.
        /// </summary>
        public ColorViewModel ColorViewModel
        {
            get { return _colorViewModel; }
            set { this.Set(ref _colorViewModel, value); }
        }
        /// <summary>
        /// 是否选中颜色
        /// </summary>
        private bool _isCheckColor;
        public bool IsCheckColor
        {
            get { return _isCheckColor; }
            set
            {
                // The behavior is logged whenever true is assigned, not only on a change, because
                // the call does not depend on Set's result; assigning true twice logs twice.
                this.Set(ref _isCheckColor, value);
                if (value)
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter7);
            }
        }
        /// <summary>
        /// 展示的颜色文本
        /// </summary>
        private string _colorText;
        public string ColorText
        {
            get { return _colorText; }
            set 
            {
                // Set returns false when the value is unchanged, so IsFilterColor is only
                // recomputed on a real change.
                if (!this.Set(ref _colorText, value))
                    return;

                // For example, "Red" sets the flag to true, while null, "" or "   " set it to
                // false, so whitespace-only text counts as no active filter.
                this.IsFilterColor = !string.IsNullOrWhiteSpace(value);
            }
        }
        /// <summary>
        /// 颜色是否是筛选状态
        /// </summary>
        private bool _isFilterColor;
        public bool IsFilterColor
        {
            get { return _isFilterColor; }
            set 
            {
                this.Set(ref _isFilterColor, value);
            }
        }
        /// <summary>
        /// 重置颜色
        /// </summary>
        public void ResetColor()
        {
            // Only the child's own value is reset here. ColorText changes only if the child
            // reports new text back through ChangeText.
            var coloVmd = this.ColorViewModel;
            if (coloVmd != null)
                coloVmd.ResetValue();

            // The list is refreshed after the child is reset, so the rebuilt list reads the
            // cleared value.
            this.ResListFilter();
        }

        /// <summary>
        /// 尺寸
        /// </summary>
        private SizeViewModel _sizeViewModel;
        public SizeViewModel SizeViewModel
        {
            get { return _sizeViewModel; }
            set { this.Set(ref _sizeViewModel, value); }
        }
        /// <summary>
        /// 是否选中尺寸
        /// </summary>
        private bool _isCheckSize;
        public bool IsCheckSize
        {
            get { return _isCheckSize; }
            set 
            {
                this.Set(ref _isCheckSize, value);
                if (value)
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter23);
            }
        }
        /// <summary>
        /// 尺寸文字
        /// </summary>
        private string _sizeText;
        public string SizeText
        {
            get { return _sizeText; }
            set
            {
                if (!this.Set(ref _sizeText, value))
                    return;

                // Same rule as the color text: any non-blank size text marks size as an active
                // filter.
                this.IsFilterSize = !string.IsNullOrWhiteSpace(value);
            }
        }
        /// <summary>
        /// 尺寸是否筛选参数
        /// </summary>
        private bool _isFilterSize;
        public bool IsFilterSize
        {
            get { return _isFilterSize; }
            set { this.Set(ref _isFilterSize, value); }
        }
        /// <summary>
        /// 重置尺寸
        /// </summary>
        public void ResetSize()
        {
            var sizeVmd = this.SizeViewModel;
            if (sizeVmd != null)
                sizeVmd.ResetValue();

            // As with color, the child is reset first and then the image list is refreshed.
            this.ResListFilter();
        }

        /// <summary>
        /// 图片标签筛选 vmd
        /// </summary>
        private TagViewModel _tagViewModel;
        public TagViewModel TagViewModel
        {
            get { return _tagViewModel; }
            set { this.Set(ref _tagViewModel, value); }
        }
        /// <summary>
        /// 图片标签筛选
        /// </summary>
        private bool _isCheckTag;
        public bool IsCheckTag
        {
            get { return _isCheckTag; }
            set 
            {
                this.Set(ref _isCheckTag, value);
                if (value)
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter15);
            }
        }
        /// <summary>
        /// 图片标签筛选 文本
        /// </summary>
        private string _tagText;
        public string TagText
        {
            get { return _tagText; }
            set 
            {
                if (!this.Set(ref _tagText, value))
                    return;

                // Any non-blank tag text marks tags as an active filter. Blank text clears the
                // flag.
                this.IsFilterTag = !string.IsNullOrWhiteSpace(value);
            }
        }
        /// <summary>
        /// 标签是否筛选参数
        /// </summary>
        private bool _isFilterTag;
        public bool IsFilterTag
        {
            get { return _isFilterTag; }
            set { this.Set(ref _isFilterTag, value); }
        }
        /// <summary>
        /// 重置标签
        /// </summary>
        public void ResetTag()
        {
            var vmd = this.TagViewModel;
            if (vmd != null)
                vmd.ResetValue();

            this.ResListFilter();
        }

        /// <summary>
        /// 排序 vmd
        /// </summary>
        private SortViewModel _sortViewModel;
        public SortViewModel SortViewModel
        {
            get { return _sortViewModel; }
            set { this.Set(ref _sortViewModel, value); }
        }
        /// <summary>
        /// 是否选中排序
        /// </summary>
        private bool _isCheckSort;
        public bool IsCheckSort
        {
            get { return _isCheckSort; }
            set 
            {
                this.Set(ref _isCheckSort, value);
                if (value)
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter19);
            }
        }
        /// <summary>
        /// 显示排序字符串
        /// </summary>
        private string _sortText;
        public string SortText
        {
            get { return _sortText; }
            set
            {
                if (!this.Set(ref _sortText, value))
                    return;

                // Sort counts as a filter whenever its text is non-blank, just like the other
                // three.
                this.IsFilterSort = !string.IsNullOrWhiteSpace(value);
            }
        }
        /// <summary>
        /// 排序是否筛选参数
        /// </summary>
        private bool _isFilterSort;
        public bool IsFilterSort
        {
            get { return _isFilterSort; }
            set { this.Set(ref _isFilterSort, value); }
        }
        /// <summary>
        /// 重置排序
        /// </summary>
        public void ResetSort()
        {
            var vmd = this.SortViewModel;
            if (vmd != null)
                vmd.ResetValue();

            this.ResListFilter();
        }

        #endregion

        #region 基础

        /// <summary>
        /// 加载指定数据
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            // The null second argument is passed as shown. This view model must exist before its
            // ExecuteSelect is read on the next lines.
            TagViewModel = new TagViewModel(DataType, null);

            var tagVmd = this.TagViewModel;
            // Combining with + keeps any handler already on ExecuteSelect and appends ChangeText
            // after it. If LoadData runs again, fresh instances replace the old ones. ChangeText
            // then ignores the old instances, because its reference checks no longer match them.
            tagVmd.ExecuteSelect = tagVmd.ExecuteSelect + ChangeText;

            this.SizeViewModel = new SizeViewModel();

            var svmd = this.SizeViewModel;
            svmd.ExecuteSelect = svmd.ExecuteSelect + ChangeText;

            // The sort view model takes the same DataType as the tag view model, so both are built
            // for the same kind of data.
            SortViewModel = new SortViewModel(DataType);
            var sortVmd = this.SortViewModel;
            sortVmd.ExecuteSelect = sortVmd.ExecuteSelect + ChangeText;
        }

        /// <summary>
        /// 设置筛选参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(InspirationListParamInfo paramInfo)
        {
        }

        /// <summary>
        /// 通知图片面板 刷新图片筛选条件
        /// </summary>
        public void ResListFilter()
        {
            // The panel is looked up fresh on each call, not cached. If there is no panel for this
            // data type, or it has no image list content, the refresh is silently skipped.
            var imgCcp = GlobalCache.GetDataTypeContentPanel(this.DataType)?.GetImageListContent();
            if (imgCcp == null)
                return;

            imgCcp.RefreshImageList(false);
        }

        /// <summary>
        /// 重置值
        /// 不可以调用 ResListFilter 否则将出现死循环
        /// </summary>
        public void ResetValue()
        {
            // Each child is null-checked separately, so a missing color view model (never created
            // by LoadData) does not stop the tag, size and sort resets.
            var colorVmd = this.ColorViewModel;
            if (colorVmd != null)
                colorVmd.ResetValue();

            var tagVmd = this.TagViewModel;
            if (tagVmd != null)
                tagVmd.ResetValue();

            var sizeVmd = this.SizeViewModel;
            if (sizeVmd != null)
                sizeVmd.ResetValue();

            var sortVmd = this.SortViewModel;
            if (sortVmd != null)
                sortVmd.ResetValue();
        }

        /// <summary>
        /// 重置值并刷新列表
        /// </summary>
        public void ResetValueAndRefreshList()
        {
            // The behavior is logged before any state changes, so it is recorded even if a reset
            // or refresh throws.
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter26);

            // Clearing all four values before the single refresh means the list is rebuilt once
            // with every filter cleared, not once per filter.
            this.ResetValue();
            this.ResListFilter();
        }

        #endregion

        #region 文本
        /// <summary>
        /// 更改筛选文本
        /// </summary>
        /// <param name="text"></param>
        public void ChangeText(object vm, string text)
        {
            // The sender is matched by object identity against the four current child view models,
            // checked in order color, size, tag, sort. A sender that matches none of them is
            // ignored and no text changes.
            if (object.ReferenceEquals(vm, this.ColorViewModel))
                this.ColorText = text;
            else if (object.ReferenceEquals(vm, this.SizeViewModel))
                SizeText = text;
            else if (object.ReferenceEquals(vm, TagViewModel))
                TagText = text;
            else if (object.ReferenceEquals(vm, SortViewModel))
                SortText = text;
        }
        #endregion
    }
}
