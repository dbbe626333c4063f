using System.Collections.Generic;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.Download;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 我添加的列表 ViewModel
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// Each helper takes the model as object and casts it directly, like the accessors of the
        /// other list pieces.
        /// </summary>
        private AppViewModel GetAppViewModel()
        {
            return appViewModel;
        }

        internal static object GetFilterViewModel(object e)
        {
            return ((AppViewModel)e).FilterViewModel;
        }

        internal static void SetIsShowDownload(object e, bool value)
        {
            ((AppViewModel)e).IsShowDownload = value;
        }

        internal static void SetIsShowMyAdd(object e, bool value)
        {
            ((AppViewModel)e).IsShowMyAdd = value;
        }

        internal static bool GetShowDownloadFlag(object e)
        {
            return ((AppViewModel)e).IsShowDownload;
        }

        internal static object GetDownloadClassifyViewModel(object e)
        {
            return ((AppViewModel)e).DownloadClassifyViewModel;
        }

        internal static object GetFileViewModel(object e)
        {
            return ((FilterViewModel)e).FileViewModel;
        }

        internal static object GetRendererViewModel(object e)
        {
            return ((FilterViewModel)e).RendererViewModel;
        }

        internal static object GetStyleViewModel(object e)
        {
            return ((FilterViewModel)e).StyleViewModel;
        }

        internal static object GetTagViewModel(object e)
        {
            return ((FilterViewModel)e).TagViewModel;
        }

        internal static object GetStarViewModel(object e)
        {
            return ((FilterViewModel)e).StarViewModel;
        }

        internal static object GetSortViewModel(object e)
        {
            return ((FilterViewModel)e).SortViewModel;
        }

        internal static object GetAliasId(object e)
        {
            return ((ThingInfo)e).JalvoDorIdAlias;
        }

        internal static void ClearThingList(ICollection<ThingInfo> items)
        {
            items.Clear();
        }

        internal static void HideRightMenu(object e)
        {
            // The menu is made when the list's view loads; a reload before that has no menu to hide.
            ((RightMenuViewModel)e)?.HideMenu();
        }

        internal static void SetKeyword(object e, string value)
        {
            ((ListParamInfo)e).Keyword = value;
        }

        internal static void SetSearchImage(object e, string value)
        {
            ((ListParamInfo)e).SearchImage = value;
        }

        internal static void SetDataSource(object e, string value)
        {
            ((ListParamInfo)e).DataSource = value;
        }

        internal static string ResolveValue(int id)
        {
            return ResourceStrings.ResourceLookup.GetResource(id);
        }

        internal static void ApplyFileFilter(object vm, ListParamInfo paramInfo)
        {
            ((FileViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplyRendererFilter(object vm, ListParamInfo paramInfo)
        {
            ((RendererViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplyStyleFilter(object vm, ListParamInfo paramInfo)
        {
            ((StyleViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplyTagFilter(object vm, ListParamInfo paramInfo)
        {
            ((TagViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplyStarFilter(object vm, ListParamInfo paramInfo)
        {
            ((StarViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplySortFilter(object vm, ListParamInfo paramInfo)
        {
            ((SortViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplyLocalClassifyFilter(object vm, ListParamInfo paramInfo)
        {
            ((LocalClassifyViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplyDownloadClassifyFilter(object vm, ListParamInfo paramInfo)
        {
            ((DownloadClassifyViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static void ApplyFilter(object vm, ListParamInfo paramInfo)
        {
            ((FilterViewModel)vm).SetFilterParams(paramInfo);
        }

        internal static bool GetIsShowOnlineResId(object e)
        {
            return ((HabitViewModel)e).IsShowOnlineResJalvoDorId;
        }

        internal static bool GetIsShowDate(object e)
        {
            return ((HabitViewModel)e).IsShowDate;
        }

        internal static bool GetIsShowSetTop(object e)
        {
            return ((HabitViewModel)e).IsShowSetTop;
        }

        internal static bool GetIsShowMaxVersion(object e)
        {
            return ((HabitViewModel)e).IsShowMaxVersion;
        }

        internal static void SetIsShowDate(object e, bool value)
        {
            ((ThingInfo)e).IsShowDate = value;
        }

        internal static void SetIsShowSetTop(object e, bool value)
        {
            ((ThingInfo)e).IsShowSetTop = value;
        }

        internal static DataType GetDataType(object e)
        {
            return ((ThingInfo)e).DataType;
        }

        internal static void SetStatus(object e, int value)
        {
            ((ThingInfo)e).Status = value;
        }
    }
}
