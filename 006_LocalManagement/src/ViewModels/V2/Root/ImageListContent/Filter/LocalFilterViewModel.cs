/*
 * Filter for local items that builds its sub-filter view models according to the data type and
 * adds a cloud check to the list query. LoadData runs the base loading first, then creates the
 * renderer, style, tag, star and sort parts, hooking each one's ExecuteSelect to ChangeText.
 * SetFilterParams lets the base fill the parameters before applying the cloud flag. ResetValue
 * clears the flag, then resets the base.
 */
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using PelneZa;
using LocalManagement.Models.Api;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter
{
    public class LocalFilterViewModel : FilterBaseViewModel
    {
        private bool _isCheckExistCloud;

        public LocalFilterViewModel(DataType dataType) : base(dataType)
        {
        }

        #region 属性

        /// <summary>
        /// 是否选择了检查云端
        /// </summary>
        public bool IsCheckExistCloud
        {
            get => _isCheckExistCloud;
            // Assigning through the property always records the user behavior, while direct calls
            // to SetIsCheckExistCloud skip recording unless asked.
            set => SetIsCheckExistCloud(value, true);
        }

        #endregion

        #region 公共方法

        public void SetIsCheckExistCloud(bool value, bool isRecord = false)
        {
            this.Set(ref _isCheckExistCloud, value, nameof(IsCheckExistCloud));

            // The result of Set is not checked, so the behavior is recorded even when the value
            // did not change.
            if (isRecord) GlobalCache.RecordUserBehavior(BehaviorUid.Filter2);
        }

        public override void LoadData()
        {
            base.LoadData();

            // The renderer part is created for every data type except Audio and Font.
            if (DataType != DataType.Audio && DataType != DataType.Font)
            {
                RendererViewModel = new RendererViewModel(DataType);
                RendererViewModel.ExecuteSelect += ChangeText;
            }

            if (DataType == DataType.Image || DataType == DataType.Video)
            {
                StyleViewModel = new StyleViewModel(DataType, -1, true);
                StyleViewModel.ExecuteSelect += ChangeText;
            }

            var tag = new TagViewModel(DataType, null);
            tag.IsShowDetermineBtn = false;
            TagViewModel = tag;
            TagViewModel.ExecuteSelect += ChangeText;
            StarViewModel = new StarViewModel(DataType);
            StarViewModel.ExecuteSelect += ChangeText;
            SortViewModel = new SortViewModel(DataType, false);
            SortViewModel.ExecuteSelect += ChangeText;
        }

        public override void SetFilterParams(ListParamInfo paramInfo)
        {
            base.SetFilterParams(paramInfo);
            // When the flag is off, CloudStatus keeps whatever value the base assigned.
            if (IsCheckExistCloud) paramInfo.CloudStatus = 2;
        }

        public override void ResetValue()
        {
            // The flag is cleared with isRecord false, so a reset is not recorded as a user filter
            // action.
            SetIsCheckExistCloud(false, false);
            base.ResetValue();
        }

        #endregion
    }
}
