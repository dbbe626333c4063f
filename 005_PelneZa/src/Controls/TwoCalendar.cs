/*
 * Implements a WPF templated control that shows two month panes side by side. Its display dates,
 * display modes, selectable bounds and selection are exposed as dependency properties, and all of
 * its visuals come from the control template. OnApplyTemplate finds named template parts and
 * attaches click handlers to them. The navigation handlers move LeftDisplayDate or
 * RightDisplayDate by whole months and then call UpdateCalendar, which first narrows the bounds
 * from TimeRange and then writes yyyy-MM labels. Other handlers toggle the shared Part_Popup or
 * switch which of the month, year and decade grids is visible, and SetEnvVal and OnDropDown change
 * a display mode together with that visibility.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PelneZa.Controls
{
    /// <summary>
    ///     双日历控件，左右各显示一个月份
    /// </summary>
    [TemplatePart(Name = "Part_Clear", Type = typeof(Button))]
    [TemplatePart(Name = "Part_LeftPreviousButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RightPreviousButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_PreviousMonthButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RightNextButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_LeftYearButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_LeftMonthButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RightMonthButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RightYearButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_DatePick", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RightDecadeGrid", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Part_RightYearGrid", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Part_Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "Part_Yes", Type = typeof(Button))]
    [TemplatePart(Name = "Part_LeftNextButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_RightMonthGrid", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Part_LeftMonthGrid", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Part_LeftWeekGrid", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Part_NextMonthButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_LeftYearGrid", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Part_RightWeekGrid", Type = typeof(UniformGrid))]
    [TemplatePart(Name = "Part_LeftDecadeGrid", Type = typeof(UniformGrid))]
    [DefaultEvent("SelectedDateChanged")]
    public partial class TwoCalendar : Control, INotifyPropertyChanged
    {
        /// <summary>
        ///     获取不可选择的日期的集合。
        /// </summary>
        public BlackoutDatesCollection BlackoutDates => (BlackoutDatesCollection)GetValue(BlackoutDatesProperty);

        /// <summary>
        ///     获取当前是否处于设计模式
        /// </summary>
        public bool ISDesignTime => (bool)GetValue(ISDesignTimeProperty);

        /// <summary>
        ///     获取或设置左下拉框当前显示的的日期。
        /// </summary>
        public DateTime LeftDisplayDate
        {
            // The default is DateTime.MinValue, so until something assigns a date, the left pane
            // is anchored at January of year 1.
            get => (DateTime)GetValue(LeftDisplayDateProperty);
            // Assigning goes through SetValue, so bindings are notified. The labels only follow
            // the new date once UpdateCalendar runs, which is why every navigation handler calls
            // it after assigning.
            set => SetValue(LeftDisplayDateProperty, value);
        }

        /// <summary>
        ///     获取或设置右下拉框当前显示的的日期。
        /// </summary>
        public DateTime RightDisplayDate
        {
            // Like the left date, this defaults to DateTime.MinValue until assigned.
            get => (DateTime)GetValue(RightDisplayDateProperty);
            // OnRightPreviousClick compares this value against LeftDisplayDate before assigning
            // it, so the order of the two panes depends on both being set consistently.
            set => SetValue(RightDisplayDateProperty, value);
        }

        /// <summary>
        ///     获取或设置左下拉框当前显示的的模式。
        /// </summary>
        public DisplayType LeftDisplayMode
        {
            // Defaults to MonthDays. UpdateCalendar relabels the left pane only in MonthDays mode.
            // It resets Months back to MonthDays, and it returns early on Years or Decades.
            get => (DisplayType)GetValue(LeftDisplayModeProperty);
            set => SetValue(LeftDisplayModeProperty, value);
        }

        /// <summary>
        ///     获取或设置右下拉框当前显示的的模式。
        /// </summary>
        public DisplayType RightDisplayMode
        {
            // Defaults to MonthDays and is handled by UpdateCalendar's right-pane loop the same
            // way as the left mode.
            get => (DisplayType)GetValue(RightDisplayModeProperty);
            set => SetValue(RightDisplayModeProperty, value);
        }

        /// <summary>
        ///     获取或设置可选择的起始日期
        /// </summary>
        public DateTime DisplayDateStart
        {
            // The default is tick 0, the first instant of year 1 with local kind. UpdateCalendar
            // overwrites it from TimeRange[0] whenever TimeRange is set and that slot is non-zero.
            get => (DateTime)GetValue(DisplayDateStartProperty);
            set => SetValue(DisplayDateStartProperty, value);
        }

        /// <summary>
        ///     获取或设置可选择的结束日期。
        /// </summary>
        public DateTime DisplayDateEnd
        {
            // The default is one day before DateTime.MaxValue. UpdateCalendar overwrites it from
            // TimeRange[1] whenever TimeRange is set and that slot is non-zero.
            get => (DateTime)GetValue(DisplayDateEndProperty);
            set => SetValue(DisplayDateEndProperty, value);
        }

        /// <summary>
        ///     获取或设置所选择的日期。
        /// </summary>
        public DateTime SelectedDate
        {
            get => (DateTime)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }


        /// <summary>
        ///     获取或设置所多选择的日期的集合。
        /// </summary>
        public ObservableCollection<DateTime> SelectedDates
        {
            // No default value is registered, so this reads as null until a collection is
            // assigned.
            get => (ObservableCollection<DateTime>)GetValue(SelectedDatesProperty);
            set => SetValue(SelectedDatesProperty, value);
        }

        /// <summary>
        ///     获取或设置日历控件的选择类型。
        /// </summary>
        public SelectionType SelectionMode
        {
            // No metadata is given, so the default is the zero value of SelectionType.
            get => (SelectionType)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        /// <summary>
        ///     获取或设置时间段，一定是开始时间和结束时间的集合，长度不能大于等于3
        /// </summary>
        public long[] TimeRange
        {
            // Holds millisecond timestamps on the local-epoch scale of ToTimestamp and
            // FromTimestamp. Index 0 is the start bound and index 1 is the end bound, and a 0 in
            // either slot leaves that bound alone. UpdateCalendar reads both indexes whenever the
            // array is non-null, so an array shorter than two throws IndexOutOfRangeException.
            get => (long[])GetValue(TimeRangeProperty);
            set => SetValue(TimeRangeProperty, value);
        }

        #region 字段、事件

        /// <summary>
        ///     显示DisplayModeChanged事件
        /// </summary>
        public event DisplayModeChangedEventHandler DisplayModeChanged;

        /// <summary>
        ///     显示SelectedDateChanged事件
        /// </summary>
        public event SelectedDateChangedEventHandler SelectedDateChanged;

        /// <summary>
        ///     显示SelectedDatesChanged事件
        /// </summary>
        public event SelectedDatesChangedEventHandler SelectedDatesChanged;

        /// <summary>
        ///     属性值改变时发生
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     获取或设置上一次选择的日期的字符串形式
        /// </summary>
        public string CurrentlySelectedDateString
        {
            // Stored as a dependency property so it can be bound. OnClearClick sets it to null,
            // and DropDown copies it into Part_DatePick's content when the popup closes.
            get => (string)GetValue(CurrentlySelectedDateStringProperty);
            set => SetValue(CurrentlySelectedDateStringProperty, value);
        }

        #endregion

        #region 默认输出的内容

        #region 只读属性

        /// <summary>
        ///     是否显示为设计
        /// </summary>
        private static readonly DependencyPropertyKey IsDesignTime =
            DependencyProperty.RegisterReadOnly("ISDesignTime", typeof(bool),
                typeof(TwoCalendar), new PropertyMetadata(true));

        /// <summary>
        ///     标识 ISDesignTime 属性。
        /// </summary>
        public static readonly DependencyProperty ISDesignTimeProperty;

        #endregion

        /// <summary>
        ///     标识 BlackoutDates 属性。
        /// </summary>
        public static readonly DependencyProperty BlackoutDatesProperty =
            DependencyProperty.Register("AssetDate", typeof(BlackoutDatesCollection),
                typeof(TwoCalendar));

        /// <summary>
        ///     下拉框当前显示的的模式。属性标识符。
        /// </summary>
        public static readonly DependencyProperty LeftDisplayModeProperty =
            DependencyProperty.Register("LeftDisplayMode", typeof(DisplayType),
                typeof(TwoCalendar),
                new PropertyMetadata(DisplayType.MonthDays, OnLeftDisplayModeChanged));

        /// <summary>
        ///     下拉框当前显示的的模式。属性标识符。
        /// </summary>
        public static readonly DependencyProperty RightDisplayModeProperty =
            DependencyProperty.Register("RightDisplayMode", typeof(DisplayType),
                typeof(TwoCalendar),
                new PropertyMetadata(DisplayType.MonthDays, OnRightDisplayModeChanged));

        /// <summary>
        ///     下拉框当前显示的的日期。属性标识符。
        /// </summary>
        public static readonly DependencyProperty
            LeftDisplayDateProperty = DependencyProperty.Register("LeftDisplayDate",
                typeof(DateTime),
                typeof(TwoCalendar),
                new PropertyMetadata(DateTime.MinValue, OnLeftDisplayDateChanged));

        /// <summary>
        ///     下拉框当前显示的的日期。属性标识符。
        /// </summary>
        public static readonly DependencyProperty
            RightDisplayDateProperty = DependencyProperty.Register("RightDisplayDate",
                typeof(DateTime),
                typeof(TwoCalendar),
                new PropertyMetadata(DateTime.MinValue, OnRightDisplayDateChanged));

        /// <summary>
        ///     显示开始时期的标识符
        /// </summary>
        public static readonly DependencyProperty DisplayDateStartProperty =
            DependencyProperty.Register("DisplayDateStart",
                typeof(DateTime), typeof(TwoCalendar),
                new PropertyMetadata(new DateTime(0, DateTimeKind.Local),
                    OnStartDateChanged));

        /// <summary>
        ///     显示结束时期的标识符
        /// </summary>
        public static readonly DependencyProperty DisplayDateEndProperty =
            DependencyProperty.Register("DisplayDateEnd",
                typeof(DateTime), typeof(TwoCalendar),
                new PropertyMetadata(DateTime.MaxValue - TimeSpan.FromDays(1),
                    OnEndDateChanged));

        /// <summary>
        ///     选中的日期的标识符
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty
            = DependencyProperty.Register("SelectedDate",
                typeof(DateTime), typeof(TwoCalendar),
                new PropertyMetadata(DateTime.MinValue,
                    OnSelecteDateChanged));

        /// <summary>
        ///     可选择的多个日期的集合的标识符
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty =
            DependencyProperty.Register("SelectedDates",
                typeof(ObservableCollection<DateTime>),
                typeof(TwoCalendar), new PropertyMetadata(OnSelectedDatesChanged));

        /// <summary>
        ///     选择类型的标识符
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode",
                typeof(SelectionType), typeof(TwoCalendar));

        /// <summary>
        ///     选择时间段的属性
        /// </summary>
        public static readonly DependencyProperty TimeRangeProperty =
            DependencyProperty.Register("TimeRange",
                typeof(long[]), typeof(TwoCalendar), new PropertyMetadata(null));

        /// <summary>
        ///     表示上一次选择的日期的字符串的属性
        /// </summary>
        public static readonly DependencyProperty CurrentlySelectedDateStringProperty =
            DependencyProperty.Register("CurrentlySelectedDateString",
                typeof(string), typeof(TwoCalendar),
                new PropertyMetadata(null, OnCurrentlySelectedDateStringChanged));

        #endregion

        /// <summary>
        ///     动态属性改变的方式
        /// </summary>
        private static void OnCurrentlySelectedDateStringChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     更改显示方式的方法
        /// </summary>
        private static object OnCoercePropertyChanged(object d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        ///     修改选择的日期
        /// </summary>
        private static void OnSelecteDateChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     修改结束的日期
        /// </summary>
        private static void OnEndDateChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     属性改变的方式
        /// </summary>
        private static void OnLeftDisplayModeChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     开始日期
        /// </summary>
        private static void OnStartDateChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     属性改变的方法
        /// </summary>
        private static object OnCoerceLeftDisplayModeChanged(object d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        ///     更改右下拉框的属性
        /// </summary>
        private static void OnRightDisplayDateChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     修改属性的方法
        /// </summary>
        private static object OnCoerceRightDisplayModeChanged(object d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        ///     修改左下拉框的属性
        /// </summary>
        private static void OnLeftDisplayDateChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     下拉框属性改变时
        /// </summary>
        private static void OnRightDisplayModeChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        #region 方法

        /// <summary>
        ///     更改时的事件
        /// </summary>
        private void OnSelectedDateChanged(DateTime oldDate, DateTime newDate)
        {
        }

        /// <summary>
        ///     修改选择的日期
        /// </summary>
        private static object OnCoerceSelectedDateChanged(object d, object baseValue)
        {
            return baseValue;
        }

        #endregion

        /// <summary>
        ///     选择的日期集合变化时
        /// </summary>
        private static void OnSelectedDatesChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     选择的日期发生改变
        /// </summary>
        private void OnSelectedDatesChanged(ObservableCollection<DateTime> oldDates, ObservableCollection<DateTime> newDates)
        {
        }

        /// <summary>
        ///     初始一个日期实例
        /// </summary>
        private static object OnCoerceSelectedDatesChanged(object d, object baseValue)
        {
            // Maps null to a new empty ObservableCollection and returns any non-null value as the
            // same instance.
            return baseValue ?? new ObservableCollection<DateTime>();
        }

        /// <summary>
        ///     属性改变的方法
        /// </summary>
        private static object OnCurrentlySelectedDateStringChanged(object d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        ///     日期转换时间戳
        /// </summary>
        private static long ToTimestamp(DateTime dateTime)
        {
            // The epoch is built as 1970-01-01 00:00 UTC and passed through the
            // current time zone's ToLocalTime. The result is the reference point that every
            // timestamp in this control counts from. ToTimestamp and FromTimestamp build it the
            // same way, so a round trip returns the same DateTime to the millisecond.
            var dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            // The difference is a TimeSpan whose TotalMilliseconds the cast truncates toward zero.
            // For example, a date 1.5 ms after the epoch gives 1, and dates before the epoch give
            // negative values.
            return
                (long)(dateTime - dt).TotalMilliseconds;
        }

        /// <summary>
        ///     时间戳转标准格式时间
        /// </summary>
        private static DateTime FromTimestamp(double timeStamp)
        {
            var dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            // The timestamp is first rounded to whole milliseconds and then multiplied by 10,000
            // ticks per millisecond. For example, 86,400,000 (one day) becomes 864,000,000,000
            // ticks, giving the epoch plus one day. Math.Round with a digit count rounds midpoints
            // to even, so 0.5 becomes 0 and 1.5 becomes 2.
            return dt + new TimeSpan((long)(Math.Round(timeStamp, 0) * 10000));
        }

        #region 构造函数

        /// <summary>
        ///     静态方法
        /// </summary>
        static TwoCalendar()
        {
            // Points the default style key at this type, so WPF looks up the theme style and its
            // template, with all the Part_ names, keyed by TwoCalendar instead of using Control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TwoCalendar),
                new FrameworkPropertyMetadata(typeof(TwoCalendar)));
            // Publishes the identifier of the read-only property, whose default is true. The
            // DependencyPropertyKey stays private, so only this class could set the value.
            ISDesignTimeProperty = IsDesignTime.DependencyProperty;
        }

        #endregion

        #region 重写方法

        /// <summary>
        ///     依附事件
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Each part is fetched by name and cast directly. GetTemplateChild returns null for a
            // name the template lacks, so a missing part makes the following += throw
            // NullReferenceException, and a part of the wrong type throws InvalidCastException.
            Button button = (Button)GetTemplateChild("Part_Clear");
            button.Click += OnClearClick;

            // button1 and button2 are reused for successive parts. What counts is the handler
            // attached at each step, not which variable holds the button.
            var button1 = (Button)GetTemplateChild("Part_LeftPreviousButton");
            button1.Click += OnLeftPreviousClick;
            var button2 = (Button)GetTemplateChild("Part_PreviousMonthButton");
            button2.Click += OnPreviousMonthClick;
            button1 = (Button)GetTemplateChild("Part_RightPreviousButton");
            button1.Click += OnRightPreviousClick;

            button1 = (Button)GetTemplateChild("Part_NextMonthButton");
            button1.Click += OnNextMonthClick;

            // Part_RightNextButton is wired to DropDown, so clicking it toggles Part_Popup and
            // refreshes Part_DatePick. It does not move RightDisplayDate.
            button1 = (Button)GetTemplateChild("Part_RightNextButton");
            button1.Click += DropDown;

            button1 = (Button)GetTemplateChild("Part_LeftMonthButton");
            button1.Click += OnLeftMonthButtonClick;
            button2 = (Button)GetTemplateChild("Part_RightMonthButton");
            button2.Click += OnRightMonthButtonClick;
            // The year buttons only swap grid visibility through LeftYear and RightYear. They do
            // not change LeftDisplayMode or RightDisplayMode.
            button1 = (Button)GetTemplateChild("Part_LeftYearButton");
            button1.Click += LeftYear;
            button2 = (Button)GetTemplateChild("Part_RightYearButton");
            button2.Click += RightYear;

            // The first ten children of the right decade grid must be Buttons. Further children
            // stay unwired, and a grid with fewer than ten children makes the indexer throw
            // ArgumentOutOfRangeException.
            var child = GetTemplateChild("Part_RightDecadeGrid");
            var panel = (UniformGrid)child;
            var children = panel.Children;
            for (var i = 0; i < 10; i += 1)
                ((Button)children[i]).Click += OnDecadeButtonClick;

            // In the same way, the left year grid must hold at least twelve Button children, and
            // only the first twelve get a handler.
            child = GetTemplateChild("Part_LeftYearGrid");
            panel = (UniformGrid)child;
            children = panel.Children;
            for (var i = 0; i < 12; i += 1)
                ((Button)children[i]).Click += OnYearButtonClick;

            child = GetTemplateChild("Part_Yes");
            ((Button)child).Click += OnYesClick;

            // Runs last, after every handler is attached, so the labels match the current display
            // dates as soon as the template applies. It needs the template parts, so it cannot run
            // before OnApplyTemplate.
            UpdateCalendar();
        }

        /// <summary>
        ///     清空日期
        /// </summary>
        private void OnClearClick(object sender, RoutedEventArgs e)
        {
            WriteKuwebLog.WriteJson("清空日期", null);
            // Clearing resets only this string and the button text. SelectedDate, SelectedDates
            // and both display dates keep their values.
            CurrentlySelectedDateString = null;
            var button = (Button)GetTemplateChild("Part_DatePick");
            // The string is now null, so if DropDown later closes the popup without a new
            // selection, the button content becomes null and this placeholder disappears.
            button.Content = "点击选择日期";
        }

        /// <summary>
        ///     展开下拉框
        /// </summary>
        private void DropDown(object sender, RoutedEventArgs e)
        {
            // Part_Popup is shared. Both month-header buttons and OnDropDown toggle it too, so any
            // of them can close what another opened.
            var child = GetTemplateChild("Part_Popup");
            var popup = (Popup)child;
            popup.IsOpen = !popup.IsOpen;
            child = GetTemplateChild("Part_DatePick");
            var button = (Button)child;
            // Content is refreshed only on the transition to closed, by copying the latest
            // selected string. Opening leaves the button text as it was.
            if (!popup.IsOpen)
            {
                var str = CurrentlySelectedDateString;

                button.Content = str;
            }
        }

        /// <summary>
        ///     下一月
        /// </summary>
        private void OnNextMonthClick(object sender, RoutedEventArgs e)
        {
            // Only the left pane moves forward. AddMonths clamps the day, so 2024-01-31 becomes
            // 2024-02-29. RightDisplayDate is not touched, so the gap between the panes changes.
            LeftDisplayDate = LeftDisplayDate.AddMonths(1);
            UpdateCalendar();
        }

        /// <summary>
        ///     上一张
        /// </summary>
        private void OnRightPreviousClick(object sender, RoutedEventArgs e)
        {
            // Refuses the step when moving back one month would land exactly on LeftDisplayDate,
            // which keeps the right pane from reaching the left one.
            var dateTime = RightDisplayDate;
            // The comparison uses the full DateTime, including day and time. For example, right
            // 2024-03-15 with left 2024-02-15 is blocked, but right 2024-03-15 with left
            // 2024-02-01 is allowed.
            if (dateTime.AddMonths(-1) == LeftDisplayDate) return;

            RightDisplayDate = RightDisplayDate.AddMonths(-1);
            UpdateCalendar();
        }

        /// <summary>
        ///     上一张
        /// </summary>
        private void OnLeftPreviousClick(object sender, RoutedEventArgs e)
        {
            // There is no lower check. While LeftDisplayDate still holds its DateTime.MinValue
            // default, AddMonths(-1) throws ArgumentOutOfRangeException.
            LeftDisplayDate = LeftDisplayDate.AddMonths(-1);
            UpdateCalendar();
        }

        /// <summary>
        ///     展开下拉框
        /// </summary>
        private void OnLeftMonthButtonClick(object sender, RoutedEventArgs e)
        {
            // Both month-header buttons only toggle Part_Popup. They do not change a display mode
            // or call SetEnvVal.
            var child = GetTemplateChild("Part_Popup");
            var popup = (Popup)child;
            popup.IsOpen = !popup.IsOpen;
        }

        /// <summary>
        ///     上一月
        /// </summary>
        private void OnPreviousMonthClick(object sender, RoutedEventArgs e)
        {
            // Both panes move back one month, so the month gap between them is kept. Unlike
            // OnRightPreviousClick, nothing is compared against the left date here. Neither value
            // is read before UpdateCalendar, so assigning right before left does not affect the
            // result.
            RightDisplayDate = RightDisplayDate.AddMonths(-1);
            LeftDisplayDate = LeftDisplayDate.AddMonths(-1);
            UpdateCalendar();
        }

        /// <summary>
        ///     展开下拉框
        /// </summary>
        private void OnRightMonthButtonClick(object sender, RoutedEventArgs e)
        {
            // Toggles the same shared popup as OnLeftMonthButtonClick.
            var child = GetTemplateChild("Part_Popup");
            var popup = (Popup)child;
            popup.IsOpen = !popup.IsOpen;
        }

        /// <summary>
        ///     左侧切换到年视图
        /// </summary>
        private void LeftYear(object sender, RoutedEventArgs e)
        {
            // Leaves only the year grid visible by collapsing the month and decade grids, so the
            // three left grids act as mutually exclusive views. LeftDisplayMode keeps its value,
            // so UpdateCalendar still follows the old mode.
            var child = GetTemplateChild("Part_LeftMonthGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;

            child = GetTemplateChild("Part_LeftYearGrid");
            ((UniformGrid)child).Visibility = Visibility.Visible;

            child = GetTemplateChild("Part_LeftDecadeGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        ///     右侧切换到年视图
        /// </summary>
        private void RightYear(object sender, RoutedEventArgs e)
        {
            // Mirrors LeftYear for the right grids and also leaves RightDisplayMode unchanged.
            var child = GetTemplateChild("Part_RightMonthGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;

            child = GetTemplateChild("Part_RightYearGrid");
            ((UniformGrid)child).Visibility = Visibility.Visible;

            child = GetTemplateChild("Part_RightDecadeGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        ///     年
        /// </summary>
        private void LeftYearLClick()
        {
            // Unlike LeftYear, this sets LeftDisplayMode to Years before swapping grids. A later
            // UpdateCalendar therefore returns on its first pass and relabels neither pane.
            LeftDisplayMode = DisplayType.Years;

            var child = GetTemplateChild("Part_LeftMonthGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;

            child = GetTemplateChild("Part_LeftYearGrid");
            ((UniformGrid)child).Visibility = Visibility.Visible;

            child = GetTemplateChild("Part_LeftDecadeGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        ///     加载方式
        /// </summary>
        public void UpdateCalendar()
        {
            // child is reassigned and cast to TextBlock on every pass, so each Part_DateText name
            // used below must exist in the template as a TextBlock.
            object child;

            // Runs twelve passes, i from -6 to 5. Each pass labels Part_DateText plus i with the
            // month that lies i months from LeftDisplayDate. For example, with LeftDisplayDate
            // 2024-03-10, Part_DateText-6 shows 2023-09 and Part_DateText5 shows 2024-08.
            for (var i = -6; i < 6; i += 1)
            {
                // TimeRange is applied again on every pass, always with the same values. A null
                // array leaves DisplayDateStart and DisplayDateEnd as they are.
                if (TimeRange != null)
                {
                    // A zero timestamp means that bound is not given, so a bound exactly at the
                    // local epoch cannot be expressed.
                    if (TimeRange[0] != 0)
                        DisplayDateStart = FromTimestamp(TimeRange[0]);
                    if (TimeRange[1] != 0)
                        DisplayDateEnd = FromTimestamp(TimeRange[1]);
                }

                child = GetTemplateChild("Part_DateText" + i);

                // The mode is checked anew on each pass, so a mode change made inside the switch
                // takes effect on the next pass.
                var dateTime = LeftDisplayDate;
                switch (LeftDisplayMode)
                {
                    case DisplayType.MonthDays:
                    {
                        LeftMonthLClick();
                        // AddMonths clamps the day to the target month's length. This cannot
                        // change the label, because only year and month are printed.
                        var mi = dateTime.AddMonths(i);
                        ((TextBlock)child).Text = mi.ToString("yyyy-MM");
                        break;
                    }
                    // Months is turned back into MonthDays and this pass writes no label. The
                    // later passes take the MonthDays branch, so when the method starts in Months
                    // mode, Part_DateText-6 keeps its old text.
                    case DisplayType.Months:
                        LeftDisplayMode = DisplayType.MonthDays;
                        break;
                    // Years, Decades and any other value exit UpdateCalendar entirely rather than
                    // just the loop, so the right pane is skipped as well.
                    case DisplayType.Years:
                    case DisplayType.Decades:
                    default:
                        return;
                }
            }

            // This loop makes a single pass with i = 1, labelling Part_DateText1 with the month
            // after RightDisplayDate. For example, RightDisplayDate 2024-04-02 gives 2024-05.
            for (var i = 1; i < 2; i += 1)
            {
                child = GetTemplateChild("Part_DateText" + i);

                var dateTime = RightDisplayDate;
                switch (RightDisplayMode)
                {
                    case DisplayType.MonthDays:
                    {
                        CCalendar(i);
                        var mi = dateTime.AddMonths(i);
                        ((TextBlock)child).Text = mi.ToString("yyyy-MM");
                        break;
                    }
                    // As on the left, Months reverts to MonthDays without writing a label. Because
                    // this loop has only one pass, the label stays unchanged until the next
                    // UpdateCalendar.
                    case DisplayType.Months:
                        RightDisplayMode = DisplayType.MonthDays;
                        break;
                    case DisplayType.Years:
                    case DisplayType.Decades:
                    default:
                        return;
                }
            }
        }

        /// <summary>
        ///     年
        /// </summary>
        private void RightYearLClick()
        {
            // Steps the right pane back a month before entering Years mode. The shifted date
            // remains in place when the pane later returns to month view.
            RightDisplayDate = RightDisplayDate.AddMonths(-1);
            RightDisplayMode = DisplayType.Years;
            var child = GetTemplateChild("Part_RightMonthGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;

            child = GetTemplateChild("Part_RightYearGrid");
            ((UniformGrid)child).Visibility = Visibility.Visible;

            child = GetTemplateChild("Part_RightDecadeGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        ///     格式
        /// </summary>
        private void SetEnvVal(string name)
        {
            // Maps a template part name to a fill routine and a left display mode, then shows that
            // part. The same string is both the switch key and the name of the grid made visible
            // below.
            Action bilders = null;
            switch (name)
            {
                // names2 selects Decades but reuses UpdatePart_Year, so the left year buttons are
                // filled exactly as for names3.
                case "names2":

                    bilders = UpdatePart_Year;
                    LeftDisplayMode = DisplayType.Decades;

                    break;
                case "names3":

                    bilders = UpdatePart_Year;
                    LeftDisplayMode = DisplayType.Years;

                    break;
                // names4 fills the month buttons in Part_LeftMonths for three years, starting at
                // LeftDisplayDate's year.
                case "names4":

                    bilders = UpdatePart_Month;
                    LeftDisplayMode = DisplayType.Months;

                    break;
                // Any other name falls back to MonthDays and UpdatePart_1, which fills the right
                // pane's month buttons from RightDisplayDate. The name must still resolve to a
                // UniformGrid part, or setting its Visibility throws.
                default:

                    bilders = UpdatePart_1;
                    LeftDisplayMode = DisplayType.MonthDays;

                    break;
            }

            // Only the left month grid is collapsed before the requested part is shown. A year or
            // decade grid that was already visible stays visible.
            object child = GetTemplateChild("Part_LeftMonthGrid");
            ((UniformGrid)child).Visibility = Visibility.Collapsed;

            child = GetTemplateChild(name);
            ((UniformGrid)child).Visibility = Visibility.Visible;

            // The fill routine runs after the mode and visibility are set. bilders cannot be null
            // here, because every branch of the switch, including default, assigns it.
            bilders();
        }

        /// <summary>
        ///     id添加事件
        /// </summary>
        private void UpdatePart_Month()
        {
            // Three years starting at LeftDisplayDate's year each get four consecutive buttons in
            // Part_LeftMonths. Year offset k uses indexes 4k to 4k+3, which are labelled months 1
            // to 4. For example, with year 2024, buttons 0 to 3 get tags 202401 to 202404, and
            // buttons 8 to 11 get 202601 to 202604.
            for (var i = LeftDisplayDate.Year; i < LeftDisplayDate.Year + 3; i += 1)
            {
                // The grid is looked up again on every year pass. The template needs at least
                // twelve DateButton children plus TextBlocks Part_LeftDateText0 to
                // Part_LeftDateText2.
                var child = GetTemplateChild("Part_LeftMonths");
                var children = ((UniformGrid)child).Children;
                var child2 = GetTemplateChild("Part_LeftDateText" + (i - LeftDisplayDate.Year));
                ((TextBlock)child2).Text = i.ToString();
                var index = (i - LeftDisplayDate.Year) * 4;
                var month = 1;
                while (index < (i - LeftDisplayDate.Year + 1) * 4)
                {
                    ((DateButton)children[index]).Content = month;
                    ((DateButton)children[index]).Tag = FormatYearMonth(i, month);
                    index += 1;
                    month += 1;
                }
            }
        }

        /// <summary>
        ///     id添加事件
        /// </summary>
        private void UpdatePart_1()
        {
            // Same layout as UpdatePart_Month, but driven by RightDisplayDate and filling
            // Part_RightMonths and Part_RightDateText0 to Part_RightDateText2.
            for (var i = RightDisplayDate.Year; i < RightDisplayDate.Year + 3; i += 1)
            {
                var child = GetTemplateChild("Part_RightMonths");
                var children = ((UniformGrid)child).Children;
                var child2 = GetTemplateChild("Part_RightDateText" + (i - RightDisplayDate.Year));
                ((TextBlock)child2).Text = i.ToString();
                var index = (i - RightDisplayDate.Year) * 4;
                var month = 1;
                while (index < (i - RightDisplayDate.Year + 1) * 4)
                {
                    ((DateButton)children[index]).Content = month;
                    ((DateButton)children[index]).Tag = FormatYearMonth(i, month);
                    index += 1;
                    month += 1;
                }
            }
        }

        /// <summary>
        ///     id添加事件
        /// </summary>
        private void UpdatePart_Year()
        {
            // Fills twelve DateButtons with the years from LeftDisplayDate.Year - 5 to
            // LeftDisplayDate.Year + 6. The index i - (Year - 5) maps the first year to button 0.
            // For example, 2024 puts 2019 in button 0 and 2030 in button 11, and each Tag holds
            // the plain year string.
            var child = GetTemplateChild("Part_LeftYears");
            var children = ((UniformGrid)child).Children;
            for (var i = LeftDisplayDate.Year - 5; i < LeftDisplayDate.Year + 7; i += 1)
            {
                ((DateButton)children[i - (LeftDisplayDate.Year - 5)]).Content = i;
                ((DateButton)children[i - (LeftDisplayDate.Year - 5)]).Tag = i.ToString();
            }
        }

        /// <summary>
        ///     年月格式化为 yyyyMM
        /// </summary>
        private static string FormatYearMonth(int year, int month)
        {
            // Pads one-digit months by hand, so the result is the year followed by two month
            // digits: (2024, 3) gives 202403 and (2024, 11) gives 202411. The year is not padded,
            // so years below 1000 give shorter strings.
            return year + (month < 10 ? "0" + month : month.ToString());
        }

        /// <summary>
        ///     切换显示
        /// </summary>
        private void UpdateWeekRows(int oldCount, int newCount, DateButton[,] days)
        {
            // Acts only when the row count changes. Rows below the smaller of the two counts are
            // never touched and keep their state. days is indexed [row, column] with seven
            // columns, and both counts must stay within the array's row bound.
            if (oldCount != newCount)
            {
                int index;
                // Shrinking hides and disables rows newCount through oldCount-1. For example,
                // going from 6 rows to 5 affects only row 5.
                if (oldCount > newCount)
                {
                    for (index = newCount; index < oldCount; index += 1)
                    {
                        days[index, 0].Visibility = Visibility.Collapsed;
                        days[index, 1].Visibility = Visibility.Collapsed;
                        days[index, 2].Visibility = Visibility.Collapsed;
                        days[index, 3].Visibility = Visibility.Collapsed;
                        days[index, 4].Visibility = Visibility.Collapsed;
                        days[index, 5].Visibility = Visibility.Collapsed;
                        days[index, 6].Visibility = Visibility.Collapsed;
                        days[index, 0].IsEnabled = false;
                        days[index, 1].IsEnabled = false;
                        days[index, 2].IsEnabled = false;
                        days[index, 3].IsEnabled = false;
                        days[index, 4].IsEnabled = false;
                        days[index, 5].IsEnabled = false;
                        days[index, 6].IsEnabled = false;
                    }
                }
                else
                {
                    // When the count grows, rows oldCount through newCount-1 are enabled here and
                    // then shown below.
                    for (index = oldCount; index < newCount; index += 1)
                    {
                        days[index, 0].IsEnabled = true;
                        days[index, 1].IsEnabled = true;
                        days[index, 2].IsEnabled = true;
                        days[index, 3].IsEnabled = true;
                        days[index, 4].IsEnabled = true;
                        days[index, 5].IsEnabled = true;
                        days[index, 6].IsEnabled = true;
                    }

                    for (index = oldCount; index < newCount; index += 1)
                    {
                        days[index, 0].Visibility = Visibility.Visible;
                        days[index, 1].Visibility = Visibility.Visible;
                        days[index, 2].Visibility = Visibility.Visible;
                        days[index, 3].Visibility = Visibility.Visible;
                        days[index, 4].Visibility = Visibility.Visible;
                        days[index, 5].Visibility = Visibility.Visible;
                        days[index, 6].Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        ///     下拉框列表发生变化时的操作
        /// </summary>
        private void OnDropDown(bool display)
        {
            object child;

            // When display is true the left side's mode decides what happens. Otherwise the right
            // side's mode decides. From Years the right side moves to its own decade grid.
            if (display)
            {
                // From MonthDays the shared popup is toggled. Only when it has just opened does
                // SetEnvVal with names3 switch the left pane to its year grid.
                if (LeftDisplayMode == DisplayType.MonthDays)
                {
                    child = GetTemplateChild("Part_Popup");
                    var popup = (Popup)child;
                    popup.IsOpen = !popup.IsOpen;
                    if (popup.IsOpen) SetEnvVal("names3");
                }
                else if (LeftDisplayMode == DisplayType.Years)
                {
                    // A second call while in Years moves the left pane on to Decades through
                    // names2.
                    SetEnvVal("names2");
                }
                else
                {
                    // From Decades or Months the mode is set to Years here, and SetEnvVal then
                    // sets it to Years again before showing the year grid.
                    LeftDisplayMode = DisplayType.Years;
                    SetEnvVal("names3");
                }
            }
            else if (RightDisplayMode == DisplayType.MonthDays)
            {
                // The right MonthDays case also calls SetEnvVal with names3, which changes
                // LeftDisplayMode and the left month grid, not the right ones.
                child = GetTemplateChild("Part_Popup");
                var popup2 = (Popup)child;
                popup2.IsOpen = !popup2.IsOpen;
                if (popup2.IsOpen) SetEnvVal("names3");
            }
            else if (RightDisplayMode == DisplayType.Years)
            {
                // From Years the right side moves to Decades by showing only Part_RightDecadeGrid,
                // the grid whose first ten buttons OnApplyTemplate wired to OnDecadeButtonClick.
                RightDisplayMode = DisplayType.Decades;
                child = GetTemplateChild("Part_RightMonthGrid");
                ((UniformGrid)child).Visibility = Visibility.Collapsed;
                child = GetTemplateChild("Part_RightYearGrid");
                ((UniformGrid)child).Visibility = Visibility.Collapsed;
                child = GetTemplateChild("Part_RightDecadeGrid");
                ((UniformGrid)child).Visibility = Visibility.Visible;
            }
            else
            {
                // Any other right mode sets RightDisplayMode to Years and then runs SetEnvVal with
                // names3, which also sets the left mode to Years.
                RightDisplayMode = DisplayType.Years;
                SetEnvVal("names3");
            }
        }

        /// <summary>
        ///     属性改变时
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            handler?.Invoke(this, e);
        }
    }
}
