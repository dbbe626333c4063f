/*
 * Holds four checkbox flags for a file filter (source: online or local; status: file-and-cover or
 * only-cover) and turns them into list query parameters. Each flag setter stores the value, calls
 * ResetClick to reset the main screen and re-filter the my-add list, then records a behavior
 * entry, unless IsCheckSelect is raised. SetFilterParams writes DataSource and FileStatus into a
 * ListParamInfo and passes a filter name to ExecuteSelect. ResetValue raises IsCheckSelect while
 * clearing all four flags, so none of the setters' side effects run, then reports
 * "SelectFileParam".
 */
using PelneZa;
using LocalManagement.Utils;
using System;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    public class FileViewModel : PelneZa.ScreenEx
    {
        private readonly PelneZa.DataType _dataType;
        private bool _IsCheckSelect;
        private Action<object, string> _ExecuteSelect;
        private bool _IsCheckOnline;
        private bool _IsCheckLocal;
        private bool _IsCheckFileAndCover;
        private bool _IsCheckOnlyCover;
        /// <summary>
        /// The data type is the key ResetClick uses to fetch the app view model from GlobalCache.
        /// </summary>
        public FileViewModel(PelneZa.DataType dataType)
        {
            _dataType = dataType;
        }

        ///数据类型:动漫、壁纸等
        private PelneZa.DataType DataType { get { return _dataType; } }
        ///筛选开关
        private bool IsCheckSelect { get => _IsCheckSelect; set => _IsCheckSelect = value; }

        ///选中回调
        public Action<object, string> ExecuteSelect { get => _ExecuteSelect; set => _ExecuteSelect = value; }

        ///是否筛选线上
        public bool IsCheckOnline
        {
            get { return _IsCheckOnline; }
            set
            {
                this.Set(ref _IsCheckOnline, value);
                // Source flags pass true so ResetClick also hides the download and my-add panels
                // and clears classify selections; status flags pass false and only re-filter.
                ResetClick(true);
                // IsCheckSelect is true only inside ResetValue, so a bulk reset records no
                // behavior entries.
                if (!IsCheckSelect)
                {
                    BehaviorHelper.Record(string.Format("{0}:{1}:{2}", BehaviorUid.FileFilterView.GetDescription(), nameof(IsCheckOnline), value));
                }
            }
        }

        ///是否筛选本地
        public bool IsCheckLocal
        {
            get { return _IsCheckLocal; }
            set
            {
                this.Set(ref _IsCheckLocal, value);
                ResetClick(true);
                if (!IsCheckSelect)
                {
                    BehaviorHelper.Record(string.Format("{0}:{1}:{2}", BehaviorUid.FileFilterView.GetDescription(), nameof(IsCheckLocal), value));
                }
            }
        }
        ///是否筛选文件和封面
        public bool IsCheckFileAndCover
        {
            get { return _IsCheckFileAndCover; }
            set
            {
                this.Set(ref _IsCheckFileAndCover, value);
                ResetClick(false);
                if (!IsCheckSelect)
                {
                    BehaviorHelper.Record(string.Format("{0}:{1}:{2}", BehaviorUid.FileFilterView.GetDescription(), nameof(IsCheckFileAndCover), value));
                }
            }
        }

        ///是否筛选仅封面
        public bool IsCheckOnlyCover
        {
            get { return _IsCheckOnlyCover; }
            set
            {
                this.Set(ref _IsCheckOnlyCover, value);
                ResetClick(false);
                if (!IsCheckSelect)
                {
                    BehaviorHelper.Record(string.Format("{0}:{1}:{2}", BehaviorUid.FileFilterView.GetDescription(), nameof(IsCheckOnlyCover), value));
                }
            }
        }

        public void SetFilterParams(
            LocalManagement.Models.Api.ListParamInfo paramInfo)
        {
            string filterName = "SelectFileParam";
            // Both fields are cleared first so values from an earlier call never carry over.
            paramInfo.DataSource = null;
            paramInfo.FileStatus = null;
            // Both on or both off means no source restriction; with online on and local off,
            // DataSource takes resource 18516 and the name becomes "DownFileParam".
            if (IsCheckOnline == IsCheckLocal)
            {
                paramInfo.DataSource = null;
                // Only the both-on case replaces the default "SelectFileParam" name with a
                // looked-up resource string.
                if (IsCheckOnline && IsCheckLocal)
                {
                    filterName = ResourceStrings.ResourceLookup.GetResource(26574);
                }
            }
            else
            {
                if (IsCheckOnline)
                {
                    paramInfo.DataSource = ResourceStrings.ResourceLookup.GetResource(18516);
                    filterName = "DownFileParam";
                }
                else if (IsCheckLocal)
                {
                    paramInfo.DataSource = ResourceStrings.ResourceLookup.GetResource(18522);
                    filterName = "LocalFileParam";
                }
            }
            // The same rule applies to status: only file-and-cover gives 1, only cover gives 2,
            // both or neither gives null.
            if (IsCheckFileAndCover == IsCheckOnlyCover)
            {
                paramInfo.FileStatus = null;
            }
            else
            {
                if (IsCheckFileAndCover)
                {
                    paramInfo.FileStatus = 1;
                }
                else if (IsCheckOnlyCover)
                {
                    paramInfo.FileStatus = 2;
                }

            }
            // The delegate is copied to a local before the null check and then invoked through
            // that copy.
            var select = ExecuteSelect;
            if (select == null) return;
            select(this, filterName);
        }

        #region 恢复主界面查找和筛选
        private void ResetClick(bool isAll = false)
        {
            // Skips all resetting while ResetValue is clearing the flags.
            if (IsCheckSelect)
            {
                return;
            }
            AppViewModel appViewModel = GlobalCache.GetAppViewModel(DataType);
            if (appViewModel == null)
            {
                return;
            }
            if (isAll)
            {
                appViewModel.IsShowDownload = false;
                appViewModel.IsShowMyAdd = false;
                // Deselects every item in both the local and download classify lists.
                PelneZa.CoreUtil.ForEachEx(appViewModel.LocalClassifyViewModel.Items, t => t.IsSelected = false);
                PelneZa.CoreUtil.ForEachEx(appViewModel.DownloadClassifyViewModel.Items, t => t.IsSelected = false);
            }
            if (appViewModel == null)
            {
                return;
            }
            // Re-runs the my-add list filter for every flag change, whether or not isAll is set.
            appViewModel.MyAddListViewModel.ResListFilter();
        }

        public void ResetValue()
        {
            // IsCheckSelect must be raised before the flags are cleared and lowered after;
            // otherwise each setter would reset the main screen and record an entry.
            IsCheckSelect = true;
            IsCheckOnline = false;
            IsCheckLocal = false;
            IsCheckFileAndCover = false;
            IsCheckOnlyCover = false;
            IsCheckSelect = false;

            // Reports the default name without calling SetFilterParams, so no ListParamInfo is
            // updated here.
            var select = ExecuteSelect;
            if (select == null) return;
            select(this, "SelectFileParam");
        }
        #endregion
    }
}
