/*
 * Drives a filter panel whose child view models cover files, renderer, style, tags, rating, sort
 * order, habits and search history, all created for one DataType. LoadData builds the children and
 * subscribes to their ExecuteSelect events, so each selection lands in OnFilterSelected and
 * updates the matching caption property. The IsCheck* toggles open filter sections and log a
 * behavior record when switched on. The keyword search path runs from the text box key handler to
 * StartSearchKeyword, which resets the list search and saves the word, and SetFilterParams copies
 * the keyword into request parameters. View is captured on the first view load, and the search
 * methods rely on it.
 */
using LocalManagement.Utils;
using System.Runtime.CompilerServices;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;

namespace LocalManagement.ViewModels.MyAdd
{
  public class FilterViewModel : ScreenEx
  {
    /// <summary>
    /// Fixed at construction and handed to every child filter view model and to the global lookups,
    /// so one panel always works on a single data type.
    /// </summary>
    private readonly DataType _dataType;
    /// <summary>
    /// Stays null until OnViewLoadedEx runs for the first time, so any member that goes through
    /// View must run after the view has loaded.
    /// </summary>
    private Views.MyAdd.FilterView mView;

    /// <summary>
    /// Each filter category keeps three fields: its child view model, whether its section is
    /// checked, and the caption text that OnFilterSelected replaces with the chosen option; Habit
    /// has no caption field.
    /// </summary>
    private ViewModels.MyAdd.Filter.FileViewModel _FileViewModel = null;
    private bool _IsCheckFile = false;
    private string _FileText = "";
    private ViewModels.MyAdd.Filter.RendererViewModel _RendererViewModel = null;
    private bool _IsCheckRenderer = false;
    private string _RendererText = "";
    private ViewModels.MyAdd.Filter.StyleViewModel _StyleViewModel = null;
    private bool _IsCheckStyle = false;
    private string _StyleText = "";
    private ViewModels.MyAdd.Filter.TagViewModel _TagViewModel = null;
    private bool _IsCheckTag = false;
    private string _TagText = "";
    private ViewModels.MyAdd.Filter.StarViewModel _StarViewModel = null;
    private bool _IsCheckStar = false;
    private string _StarText = "";
    private ViewModels.MyAdd.Filter.SortViewModel _SortViewModel = null;
    private bool _IsCheckSort = false;
    private string _SortText = "";
    private ViewModels.MyAdd.Filter.HabitViewModel _HabitViewModel = null;
    private bool _IsCheckHabit = false;

    /// <summary>
    /// Bound to the search box; null or empty means no keyword filter is sent.
    /// </summary>
    private string _SearchKeyword;
    private ViewModels.MyAdd.Filter.SearchHistoryViewModel _SearchHistoryViewModel = null;

    /// <summary>
    /// Only stores the data type and sets the default captions; the child view models stay null
    /// until LoadData runs.
    /// </summary>
    public FilterViewModel(DataType dataType)
    {
      this._dataType = dataType;
      _FileText = "文件";
      _StyleText = "风格";
      _RendererText = "渲染";
      _TagText = "标签";
      _StarText = "评分";
      _SortText = "排序";
    }

    public DataType DataType
    {
      get
      {
        return _dataType;
      }
    }

    public Views.MyAdd.FilterView View
    {
      get
      {
        return mView;
      }
    }

    /// <summary>
    /// 通过文件进行筛选
    /// </summary>
    public Filter.FileViewModel FileViewModel
    {
      get
      {
        return _FileViewModel;
      }
      set
      {
        Set(ref _FileViewModel, value);
      }
    }

    /// <summary>
    /// 是否进行文件筛选
    /// </summary>
    public bool IsCheckFile
    {
      get
      {
        return _IsCheckFile;
      }
      set
      {
        // The toggle is stored first, and the behavior record is written only when it is turned
        // on, not when it is turned off.
        Set(ref _IsCheckFile, value);
        if (value)
        {
          BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenFilterView) + ResourceStrings.ResourceLookup.GetResource(17520));
        }
      }
    }

    /// <summary>
    /// 文本显示
    /// </summary>
    public string FileText
    {
      get
      {
        return _FileText;
      }
      set
      {
        Set(ref _FileText, value);
      }
    }

    /// <summary>
    /// 通过渲染方式进行筛选
    /// </summary>
    public Filter.RendererViewModel RendererViewModel
    {
      get
      {
        return _RendererViewModel;
      }
      set
      {
        Set(ref _RendererViewModel, value);
      }
    }

    /// <summary>
    /// 是否进行渲染筛选
    /// </summary>
    public bool IsCheckRenderer
    {
      get
      {
        return _IsCheckRenderer;
      }
      set
      {
        // Set returns true only when the stored value actually changed, so the renderer cache is
        // updated just on a real transition from checked to unchecked; assigning false when it is
        // already false does nothing. RendererViewModel must already exist, which means LoadData
        // has to run before this setter is used.
        if (Set(ref _IsCheckRenderer, value) && value == false)
        {
          RendererViewModel.UpdateRendererCache();
        }
        if (value)
        {
          BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenFilterView) + ResourceStrings.ResourceLookup.GetResource(17626));
        }
      }
    }

    /// <summary>
    /// 文本显示
    /// </summary>
    public string RendererText
    {
      get
      {
        return _RendererText;
      }
      set
      {
        Set(ref _RendererText, value);
      }
    }

    /// <summary>
    /// 通过风格进行筛选
    /// </summary>
    public Filter.StyleViewModel StyleViewModel
    {
      get
      {
        return _StyleViewModel;
      }
      set
      {
        Set(ref _StyleViewModel, value);
      }
    }

    /// <summary>
    /// 是否进行风格筛选
    /// </summary>
    public bool IsCheckStyle
    {
      get
      {
        return _IsCheckStyle;
      }
      set
      {
        Set(ref _IsCheckStyle, value);
        if (value)
        {
          BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenFilterView) + ResourceStrings.ResourceLookup.GetResource(17736));
        }
      }
    }

    /// <summary>
    /// 文本显示
    /// </summary>
    public string StyleText
    {
      get
      {
        return _StyleText;
      }
      set
      {
        Set(ref _StyleText, value);
      }
    }

    /// <summary>
    /// 通过标签进行筛选
    /// </summary>
    public Filter.TagViewModel TagViewModel
    {
      get
      {
        return _TagViewModel;
      }
      set
      {
        // The early return has nothing after it, so this setter behaves like the other plain
        // setters.
        if (Set(ref _TagViewModel, value) == false)
        {
          return;
        }
      }
    }

    /// <summary>
    /// 是否进行标签筛选
    /// </summary>
    public bool IsCheckTag
    {
      get
      {
        return _IsCheckTag;
      }
      set
      {
        Set(ref _IsCheckTag, value);
        if (value)
        {
          // Tag data is reloaded each time the tag section is switched on. TagViewModel must have
          // been created by LoadData, or this dereference fails.
          TagViewModel.RefreshData();
          BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenFilterView) + ResourceStrings.ResourceLookup.GetResource(17826));
        }
      }
    }

    /// <summary>
    /// 文本显示
    /// </summary>
    public string TagText
    {
      get
      {
        return _TagText;
      }
      set
      {
        if (Set(ref _TagText, value) == false)
        {
          return;
        }
      }
    }

    /// <summary>
    /// 通过评分进行筛选
    /// </summary>
    public Filter.StarViewModel StarViewModel
    {
      get
      {
        return _StarViewModel;
      }
      set
      {
        Set(ref _StarViewModel, value);
      }
    }

    /// <summary>
    /// 是否进行评分筛选
    /// </summary>
    public bool IsCheckStar
    {
      get
      {
        return _IsCheckStar;
      }
      set
      {
        Set(ref _IsCheckStar, value);
        if (value)
        {
          BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenFilterView) + ResourceStrings.ResourceLookup.GetResource(17912));
        }
      }
    }

    /// <summary>
    /// 文本显示
    /// </summary>
    public string StarText
    {
      get
      {
        return _StarText;
      }
      set
      {
        Set(ref _StarText, value);
      }
    }

    /// <summary>
    /// 通过排序方式进行筛选
    /// </summary>
    public Filter.SortViewModel SortViewModel
    {
      get
      {
        return _SortViewModel;
      }
      set
      {
        Set(ref _SortViewModel, value);
      }
    }

    /// <summary>
    /// 是否进行排序方式筛选
    /// </summary>
    public bool IsCheckSort
    {
      get
      {
        return _IsCheckSort;
      }
      set
      {
        Set(ref _IsCheckSort, value);
        if (value)
        {
          BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenFilterView) + ResourceStrings.ResourceLookup.GetResource(18002));
        }
      }
    }

    /// <summary>
    /// 文本显示
    /// </summary>
    public string SortText
    {
      get
      {
        return _SortText;
      }
      set
      {
        Set(ref _SortText, value);
      }
    }

    public Filter.HabitViewModel HabitViewModel
    {
      get
      {
        return _HabitViewModel;
      }
      set
      {
        Set(ref _HabitViewModel, value);
      }
    }
    public bool IsCheckHabit
    {
      get
      {
        return _IsCheckHabit;
      }
      set
      {
        Set(ref _IsCheckHabit, value);
        if (value)
        {
          BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.OpenFilterView) + ResourceStrings.ResourceLookup.GetResource(18096));
        }
      }
    }

    public string SearchKeyword
    {
      get
      {
        return _SearchKeyword;
      }
      set
      {
        Set(ref _SearchKeyword, value);
      }
    }
    public Filter.SearchHistoryViewModel SearchHistoryViewModel
    {
      get
      {
        return _SearchHistoryViewModel;
      }
      set
      {
        Set(ref _SearchHistoryViewModel, value);
      }
    }

    /// <summary>
    /// 载入数据
    /// </summary>
    public override void LoadData()
    {
      // The base load runs before the children are created, so any shared screen setup is already
      // in place.
      base.LoadData();

      FileViewModel = new Filter.FileViewModel(DataType);
      FileViewModel.ExecuteSelect += OnFilterSelected;

      RendererViewModel = new Filter.RendererViewModel(DataType);
      RendererViewModel.ExecuteSelect += OnFilterSelected;

      StyleViewModel = new Filter.StyleViewModel(DataType, -1, true);
      StyleViewModel.ExecuteSelect += OnFilterSelected;

      // The tag filter is configured fully, with its confirm button hidden, before being assigned,
      // so listeners of the property change see a finished object.
      Filter.TagViewModel vo = new Filter.TagViewModel(DataType, null);
      vo.IsShowDetermineBtn = false;
      TagViewModel = vo;
      TagViewModel.ExecuteSelect += OnFilterSelected;

      StarViewModel = new Filter.StarViewModel(DataType);
      StarViewModel.ExecuteSelect += OnFilterSelected;

      SortViewModel = new Filter.SortViewModel(DataType);
      SortViewModel.ExecuteSelect += OnFilterSelected;

      // The habit filter is not subscribed to ExecuteSelect, so its selections never reach
      // OnFilterSelected or change any caption.
      HabitViewModel = new Filter.HabitViewModel(DataType);

      // Search history receives this parent, not a DataType, so it can work with the panel's
      // state.
      SearchHistoryViewModel = new Filter.SearchHistoryViewModel(this);
    }

    protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
    {
      base.OnViewLoadedEx(isFirstLoadView, view);
      // Later loads of the same view model keep the first view reference and skip the cast.
      if (isFirstLoadView == false)
      {
        return;
      }
      mView = (Views.MyAdd.FilterView)view;
    }

    /// <summary>
    /// 开始搜索关键词
    /// </summary>
    public void StartSearchKeyword()
    {
      // StaysOpen is cleared before IsOpen is set to false, so the popup does not stay pinned open
      // after the search starts.
      View.SearchHistoryPopup.StaysOpen = false;
      View.SearchHistoryPopup.IsOpen = false;

      //行为记录
      BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.SearchKeywordBtn));

      //设置新的关键词记录
      AppViewModel appModel = GlobalCache.GetAppViewModel(DataType);
      // The app view model lookup can return null, and in that case the list reset is skipped
      // while the word is still saved to history.
      if (appModel != null)
      {
        appModel.MyAddListViewModel.ResListSearchKeyword();
      }
      SearchHistoryViewModel.SaveSearchWord(SearchKeyword);
    }

    /// <summary>
    /// 开始搜索截图
    /// </summary>
    public void StartSearchPicture()
    {
      //行为记录
      BehaviorHelper.Record(EnumHelper.GetDescription(BehaviorUid.SearchPicBtn));

      GlobalCache.SearchPicture(false, DataType, "");
    }

    public void SetFilterParams(Models.Api.ListParamInfo paramInfo)
    {
      // The keyword is cleared first so stale values never remain in reused parameter objects. For
      // example, "" or null leaves Keyword null, while "abc" sets Keyword to "abc".
      paramInfo.Keyword = null;
      if (string.IsNullOrEmpty(SearchKeyword))
      {
        return;
      }

      paramInfo.Keyword = SearchKeyword;
      return;
    }

    private void OnFilterSelected(object sender, string text)
    {
      // Senders are matched by reference against the current child instances, so an event from a
      // child that has since been replaced matches none of them and is ignored.
      if (FileViewModel == sender)
      { //选择文件
        FileText = text;
      }
      else if (TagViewModel == sender)
      { //选择标签
        TagText = text;
      }
      else if (RendererViewModel == sender)
      { //选择渲染
        RendererText = text;
      }
      else if (StarViewModel == sender)
      { //选择评分
        StarText = text;
      }
      else if (SortViewModel == sender)
      { //选择排序
        SortText = text;
      }
      else if (StyleViewModel == sender)
      { //选择风格
        StyleText = text;
      }
      return;
    }

    /// <summary>
    /// 搜索框按键处理
    /// </summary>
    public void SearchTxt_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Enter starts the search and is marked handled, so the key goes no further through the text
      // box.
      if (e.Key == System.Windows.Input.Key.Enter)
      {
        StartSearchKeyword();
        e.Handled = true;
        return;
      }
      // Any other key closes the history popup, so it does not cover the box while the user types.
      View.SearchHistoryPopup.StaysOpen = false;
      View.SearchHistoryPopup.IsOpen = false;
    }
  }
}
