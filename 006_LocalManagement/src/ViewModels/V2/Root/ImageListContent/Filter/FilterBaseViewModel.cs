/*
 * Holds the filter-bar state of an image list for one data type. It has five parts (renderer,
 * style, tag, star and sort), and each part has a child view model, a checked flag, a caption and
 * a derived filter flag. A have-source-file switch sits alongside them. Child view models send new
 * captions through ChangeText, which routes each one by instance identity to the matching text
 * property, whose setter then recomputes the filter flag. The reset methods clear child state and
 * then ask the panel found through GlobalCache for the same DataType to refresh its list;
 * SetFilterParams copies the source-file choice into request parameters.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using System;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter
{
    /// <summary>
    /// 筛选
    /// </summary>
    public class FilterBaseViewModel : ScreenEx
    {
        /// <summary>
        /// Each base word is the initial caption of its part and also the marker that the matching
        /// text setter searches for, so a caption that still contains it sets that part's filter
        /// flag.
        /// </summary>
        const string RendererBaseText = "Renderer";
        const string StyleBaseText = "Style";
        const string TagBaseText = "Tag";
        const string StarBaseText = "Star";
        const string SortBaseText = "Sort";

        /// <summary>
        /// Set once at construction, and every GlobalCache panel lookup below uses it, so this
        /// instance only reads or refreshes the panel of its own data type.
        /// </summary>
        readonly DataType _dataType;
        public FilterBaseViewModel(DataType dataType)
        {
            _dataType = dataType;
        }
        /// <summary>
        /// 资源类型
        /// </summary>
        public DataType DataType => _dataType;

        #region HaveSourceFile
        bool _isCheckHaveSourceFile;
        /// <summary>
        /// Assigning through this property records Filter1 on every set, whether checked or
        /// unchecked; code that must not count as a user action calls SetIsCheckHaveSourceFile
        /// directly.
        /// </summary>
        public bool IsCheckHaveSourceFile
        {
            get => _isCheckHaveSourceFile;
            set
            {
                SetIsCheckHaveSourceFile(value, true);
            }
        }
        /// <summary>
        /// 设置IsCheckHaveSourceFile
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isRecord">是否记录</param>
        public void SetIsCheckHaveSourceFile(bool value, bool isRecord = false)
        {
            // The field is stored before recording, and recording happens whether or not Set found
            // a change.
            Set(ref _isCheckHaveSourceFile, value);

            if (isRecord)
            {
                //记录操作
                GlobalCache.RecordUserBehavior(BehaviorUid.Filter1);
            }
        }
        #endregion

        #region HideSplitLine
        bool _isHideSplitLine;
        /// <summary>
        /// 是否隐藏分割线
        /// </summary>
        public bool IsHideSplitLine
        {
            get => _isHideSplitLine;
            set => Set(ref _isHideSplitLine, value);
        }
        #endregion

        #region Renderer
        RendererViewModel _rendererViewModel;
        public RendererViewModel RendererViewModel
        {
            get => _rendererViewModel;
            set => Set(ref _rendererViewModel, value);
        }

        bool _isCheckRenderer;
        public bool IsCheckRenderer
        {
            get => _isCheckRenderer;
            set
            {
                Set(ref _isCheckRenderer, value);

                // The result of Set is ignored, so Filter3 is recorded each time true is assigned,
                // even when the flag was already true; unchecking records nothing.
                if (value)
                {
                    //记录操作
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter3);
                }
            }
        }
        private string _rendererText = RendererBaseText;
        public string RendererText
        {
            get => _rendererText;
            set
            {
                // Returning when Set reports no change keeps IsFilterRenderer from being
                // recomputed for a repeated caption.
                if (!Set(ref _rendererText, value))
                    return;

                // The flag follows the caption: "Renderer" gives true, while "1080p" or "renderer"
                // gives false, because string.Contains is ordinal and case-sensitive.
                IsFilterRenderer = value.Contains(RendererBaseText);
            }
        }
        bool _isFilterRenderer;
        public bool IsFilterRenderer
        {
            get => _isFilterRenderer;
            set => Set(ref _isFilterRenderer, value);
        }

        /// <summary>
        /// 重置分辨率
        /// </summary>
        public void ResetRenderer()
        {
            // Only this part is reset, and the list is then refreshed at once; the null check lets
            // this run before a child view model has been assigned.
            RendererViewModel?.ResetValue();

            //刷新列表
            ResListFilter();
        }
        #endregion

        #region Style
        StyleViewModel _styleViewModel;
        public StyleViewModel StyleViewModel
        {
            get => _styleViewModel;
            set => Set(ref _styleViewModel, value);
        }

        bool _isCheckStyle;
        /// <summary>
        /// 是否选择了风格
        /// </summary>
        public bool IsCheckStyle
        {
            get => _isCheckStyle;
            set
            {
                Set(ref _isCheckStyle, value);

                // Same rule as IsCheckRenderer: Filter5 is recorded for every assignment of true.
                if (value)
                {
                    //记录操作
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter5);
                }
            }
        }
        private string _styleText = StyleBaseText;
        public string StyleText
        {
            get => _styleText;
            set
            {
                if (!Set(ref _styleText, value))
                    return;

                // The style filter stays on only while the caption still contains "Style".
                IsFilterStyle = value.Contains(StyleBaseText);
            }
        }
        bool _isFilterStyle;
        public bool IsFilterStyle
        {
            get => _isFilterStyle;
            set => Set(ref _isFilterStyle, value);
        }

        /// <summary>
        /// 重置风格
        /// </summary>
        public void ResetStyle()
        {
            StyleViewModel?.ResetValue();

            //刷新列表
            ResListFilter();
        }
        #endregion

        #region Tag
        TagViewModel _tagViewModel;
        public TagViewModel TagViewModel
        {
            get => _tagViewModel;
            set => Set(ref _tagViewModel, value);
        }

        bool _isCheckTag;
        /// <summary>
        /// 是否选择了标签
        /// </summary>
        public bool IsCheckTag
        {
            get => _isCheckTag;
            set
            {
                Set(ref _isCheckTag, value);

                // Filter15 is recorded for every assignment of true, even when the flag is already
                // checked.
                if (value)
                {
                    //记录操作
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter15);
                }
            }
        }
        private string _tagText = TagBaseText;
        public string TagText
        {
            get => _tagText;
            set
            {
                if (!Set(ref _tagText, value))
                    return;

                IsFilterTag = value.Contains(TagBaseText);
            }
        }
        bool _isFilterTag;
        public bool IsFilterTag
        {
            get => _isFilterTag;
            set => Set(ref _isFilterTag, value);
        }

        /// <summary>
        /// 重置标签
        /// </summary>
        public void ResetTag()
        {
            TagViewModel?.ResetValue();

            //刷新列表
            ResListFilter();
        }
        #endregion

        #region Star
        StarViewModel _starViewModel;
        public StarViewModel StarViewModel
        {
            get => _starViewModel;
            set => Set(ref _starViewModel, value);
        }

        bool _isCheckStar;
        /// <summary>
        /// 是否选择了评分
        /// </summary>
        public bool IsCheckStar
        {
            get => _isCheckStar;
            set
            {
                Set(ref _isCheckStar, value);

                // Filter17 is recorded for every assignment of true; false is stored without
                // recording.
                if (value)
                {
                    //记录操作
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter17);
                }
            }
        }
        private string _starText = StarBaseText;
        public string StarText
        {
            get => _starText;
            set
            {
                if (!Set(ref _starText, value))
                    return;

                // For example, a caption of "4 Star" keeps IsFilterStar true, while "4" clears it.
                IsFilterStar = value.Contains(StarBaseText);
            }
        }
        bool _isFilterStar;
        public bool IsFilterStar
        {
            get => _isFilterStar;
            set => Set(ref _isFilterStar, value);
        }

        /// <summary>
        /// 重置评分
        /// </summary>
        public void ResetStar()
        {
            StarViewModel?.ResetValue();

            //刷新列表
            ResListFilter();
        }
        #endregion

        #region Sort
        SortViewModel _sortViewModel;
        public SortViewModel SortViewModel
        {
            get => _sortViewModel;
            set => Set(ref _sortViewModel, value);
        }

        bool _isCheckSort;
        /// <summary>
        /// 是否选择了排序
        /// </summary>
        public bool IsCheckSort
        {
            get => _isCheckSort;
            set
            {
                Set(ref _isCheckSort, value);

                // Filter19 is recorded for every assignment of true, as in the other parts.
                if (value)
                {
                    //记录操作
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter19);
                }
            }
        }

        private string _sortText = SortBaseText;
        public string SortText
        {
            get => _sortText;
            set
            {
                if (!Set(ref _sortText, value))
                    return;

                // As with the other parts, a caption that no longer contains "Sort" turns
                // IsFilterSort off.
                IsFilterSort = value.Contains(SortBaseText);
            }
        }
        bool _isFilterSort;
        public bool IsFilterSort
        {
            get => _isFilterSort;
            set => Set(ref _isFilterSort, value);
        }

        /// <summary>
        /// 重置排序
        /// </summary>
        public void ResetSort()
        {
            SortViewModel?.ResetValue();

            //刷新列表
            ResListFilter();
        }
        #endregion

        #region Method
        /// <summary>
        /// 设置筛选参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public virtual void SetFilterParams(ListParamInfo paramInfo)
        {
            //无下架视频不显示
            if (!IsCheckHaveSourceFile)
                return;

            // The cache dictionaries belong to the image view model reached through this
            // DataType's panel; if any link in that chain is null, paramInfo gets none of the
            // file-status fields.
            var mainVM = GlobalCache.GetDataTypeContentPanel(DataType)?.ImageListContent?.ImageViewModel;
            if (mainVM == null)
                return;

            // This is set only when the switch is checked and the view model exists; otherwise
            // FileStatus keeps whatever value paramInfo already had.
            paramInfo.FileStatus = 1;

            //显示缓存列表中的视频
            paramInfo.FileStatusDownJalvoDorIds = string.Join(",", mainVM.MyDownDataCacheDic.Keys);
            // Each id list is the comma-joined keys of its cache dictionary, so keys 3 and 7 give
            // "3,7"; the order follows the dictionary's enumeration.
            paramInfo.FileStatusLocalResIds = string.Join(",", mainVM.MyAddDataCacheDic.Keys);
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void ResListFilter()
        {
            // Either the panel or its image list content may be missing, and in both cases nothing
            // is refreshed.
            var mainVM = GlobalCache.GetDataTypeContentPanel(DataType);
            if (mainVM == null)
                return;

            mainVM.GetImageListContent()?.RefreshImageList();
        }

        /// <summary>
        /// 重置所有
        /// </summary>
        public virtual void ResetValue()
        {
            //重置无下架视频
            SetIsCheckHaveSourceFile(false);

            // Calling SetIsCheckHaveSourceFile above without isRecord keeps a reset from being
            // recorded as Filter1. This method neither refreshes the list nor sets the five
            // captions itself, so callers that need the list updated use ResetValueAndRefreshList.
            RendererViewModel?.ResetValue();
            StyleViewModel?.ResetValue();
            TagViewModel?.ResetValue();
            StarViewModel?.ResetValue();
            SortViewModel?.ResetValue();
        }

        /// <summary>
        /// 重置并刷新列表
        /// </summary>
        public void ResetValueAndRefreshList()
        {
            // Filter26 is recorded first, then every part is cleared, and only then is the list
            // refreshed, so it reloads once against the fully cleared state rather than once per
            // part.
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter26);
            ResetValue();
            ResListFilter();
        }
        #endregion

        #region Text
        /// <summary>
        /// Routes a caption by instance identity rather than by type, checking the parts in order
        /// and stopping at the first match; a vm that matches no part is ignored. While a part's
        /// view model is still null, a null vm matches it, so a null vm with no RendererViewModel
        /// sets RendererText.
        /// </summary>
        public virtual void ChangeText(object vm, string text)
        {
            if (ReferenceEquals(vm, RendererViewModel))
            {
                //分辨率
                RendererText = text;
            }
            else if (ReferenceEquals(vm, StyleViewModel))
            {
                //风格
                StyleText = text;
            }
            else if (ReferenceEquals(vm, TagViewModel))
            {
                //标签
                TagText = text;
            }
            else if (ReferenceEquals(vm, StarViewModel))
            {
                //评分
                StarText = text;
            }
            else if (ReferenceEquals(vm, SortViewModel))
            {
                //排序
                SortText = text;
            }
        }
        #endregion
    }
}
