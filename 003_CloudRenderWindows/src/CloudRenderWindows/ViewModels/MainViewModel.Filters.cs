/*
 * Keeps the search and filter state that the main screen binds to for two render task lists and
 * pushes it into the list view models, Render1VM and Render3xVM. The filter commands, the
 * Enter-key handlers and the date-range setters all work the same way: they copy the search text
 * into keyword, reset pageIndex to 1 and call SearchData on the matching view model. Selecting a
 * company member does the same with searchUserId for the first list. The date index is turned into
 * a searchTime code just before a filtered search. The rest opens recharge screens and web pages,
 * and lazily builds commands that pass their parameter on to queue and settings handlers.
 */
using Caliburn.Micro;
using COSXML.Model.Tag;
using RalriLia.Shared;
using RalriLia.Shared.Model;
using PelneZa;
using PelneZa.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// 界面逻辑处理类
    /// </summary>
    public partial class MainViewModel : Screen, IApp
    {
        private Render1ViewModel render1VM;
        private Render3xViewModel render3xVM;
        private AppType appType;
        private RelayCommand deleteCmd;
        private RelayCommand settingCmd;
        private RelayCommand filterCommand;
        /// <summary>
        /// Index of the chosen date range for the first list, read by ShowSearchTime: 0 means no
        /// limit, and 1, 2 and 3 choose the last 1, 7 and 30 day windows.
        /// </summary>
        private int dateTimeTypeIndex;
        private bool isRenderFinish;
        private bool isRendering;
        private string search1Txt;
        private RelayCommand filter3xCommand;
        private int dateTimeType3xIndex;
        private bool isRenderFinish3x;
        private bool isRendering3x;
        private string search1Txt3x;
        private int selectIndex;
        private Visibility visCompany;
        private ObservableCollection<Member> companyMemberLst;
        private Member currentCompanyMember;
        private Visibility visCompany3x;
        private ObservableCollection<Member> companyMemberLst3x;
        /// <summary>
        /// Starts at 1 and is set to 2 after the first non-null member pick. No shown code sets it
        /// back to 1, so only that first pick is recorded without running a search.
        /// </summary>
        private int memberPickStage = 1;

        /// <summary>
        /// 渲染1ViewModel
        /// </summary>
        public Render1ViewModel Render1VM
        {
            get => render1VM;
            set
            {
                Set(ref render1VM, value);
            }
        }

        /// <summary>
        /// 不灭渲染ViewModel
        /// </summary>
        public Render3xViewModel Render3xVM
        {
            get => render3xVM;
            set
            {
                Set(ref render3xVM, value);
            }
        }

        public async Task InitRender3Line()
        {
            // The render lines come from the 3x line service.
            await GetLineInfo();
        }

        /// <summary>
        /// 模块类型
        /// </summary>
        public AppType AppType
        {
            get => appType;
            set
            {
                // The value is stored without raising a change notification, so bindings on
                // AppType do not see the new value.
                if (appType != value)
                {
                    appType = value;
                }
            }
        }

        public async Task InitCompanyMember()
        {
            // The company members come from the enterprise member service.
            await Get3xCompanyMemberAsync();
        }

        /// <summary>
        /// 删除资料库
        /// </summary>
        public RelayCommand DeleteCmd
        {
            get
            {
                // The command is built once on first read and cached, so every binding shares the
                // same instance.
                if (deleteCmd == null)
                {
                    deleteCmd = new RelayCommand((btn) =>
                    {
                        // The command parameter, such as the clicked button, is passed unchanged
                        // to SetRenderQueueWork.
                        SetRenderQueueWork(btn);
                    });
                }
                return deleteCmd;
            }
        }

        /// <summary>
        /// 友情链接
        /// </summary>
        public RelayCommand SettingCmd
        {
            get
            {
                if (settingCmd == null)
                {
                    settingCmd = new RelayCommand((obj) =>
                    {
                        // The command parameter is passed unchanged to RenderSettingFunc.
                        RenderSettingFunc(obj);
                    });
                }
                return settingCmd;
            }
        }

        /// <summary>
        /// 充值
        /// </summary>
        public void Recharge()
        {
            Tuple<RechargeTypeEnum, RechargePageEnum> msg = null;

            // The recharge type depends only on the current UI language: Chinese selects HFQ and
            // any other language keeps Common.
            var rechargeType = RechargeTypeEnum.Common;
            if (LanguageManager.Instance.Current.Type == Language.Chinese)
                rechargeType = RechargeTypeEnum.HFQ;

            // The page part of the message is always Normal here.
            msg = new Tuple<RechargeTypeEnum, RechargePageEnum>(rechargeType, RechargePageEnum.Normal);

            // Handed through the shell's "Recharge" service to the registered "ShowRecharge" one.
            GlobalInfo.Service.Invoke("Recharge", msg);
        }

        /// <summary>
        /// 充值会员
        /// </summary>
        public void RechargeVip()
        {
            Tuple<RechargeTypeEnum, RechargePageEnum> msg = null;

            var memberLevel = RechargeTypeEnum.Common;
            var rechagePageEnum = RechargePageEnum.Normal;

            if (LanguageManager.Instance.Current.Type == Language.Chinese)
                msg = new Tuple<RechargeTypeEnum, RechargePageEnum>(memberLevel, rechagePageEnum);
            else
                msg = new Tuple<RechargeTypeEnum, RechargePageEnum>(RechargeTypeEnum.HFQ, RechargePageEnum.Normal);

            GlobalInfo.Service.Invoke("Recharge", msg);
        }

        /// <summary>
        /// 打开使用视频
        /// </summary>
        public void OpenRenderHelp()
        {
            // Opens the help page by adding the relative help path to the web base address, using
            // the browser service resolved from the IoC container.
            IoC.Get<IBrowserService>().Open(ApiAddress.WebUrl + WebUrlHelper.RenderHelp);
        }

        /// <summary>
        /// 渲染价格
        /// </summary>
        public void RenderPrice()
        {
            IoC.Get<IBrowserService>().Open(ApiAddress.WebUrl + WebUrlHelper.RenderPrice);
        }

        /// <summary>
        /// 筛选
        /// </summary>
        public RelayCommand FilterCommand
        {
            get
            {
                if (filterCommand == null)
                {
                    filterCommand = new RelayCommand((obj) =>
                    {
                        // The order matters: keyword, page reset and searchTime must all be set
                        // before SearchData, because the search reads them. Starting again at page
                        // 1 keeps an old page index from pointing past the end of the new results.
                        Render1VM.keyword = Search1Txt;
                        Render1VM.pageIndex = 1;

                        ShowSearchTime();

                        Render1VM.SearchData();
                    });
                }
                return filterCommand;
            }
        }

        /// <summary>
        /// 重写键盘Down事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Unlike FilterCommand, Enter does not call ShowSearchTime, so the search reuses
                // the searchTime left by the last filter or date change.
                Render1VM.keyword = Search1Txt;
                Render1VM.pageIndex = 1;
                Render1VM.SearchData();
            }
        }

        /// <summary>
        /// 筛选时间
        /// </summary>
        public int DateTimeTypeIndex
        {
            get => dateTimeTypeIndex;
            set
            {
                // The search below runs on every assignment, even when the value is unchanged.
                // Render1VM must already be set before the first bound assignment, or the setter
                // throws.
                Set(ref dateTimeTypeIndex, value);
                Render1VM.keyword = Search1Txt;
                Render1VM.pageIndex = 1;
                ShowSearchTime();
                Render1VM.SearchData();
            }
        }

        /// <summary>
        /// 显示筛选时间
        /// </summary>
        void ShowSearchTime()
        {
            var typeIndex = DateTimeTypeIndex;

            // Maps the index to the range code. For example, index 2 gives "last_7". Any value
            // outside 0 to 3 leaves the previous searchTime in place.
            if (typeIndex == 0)
                Render1VM.searchTime = "";
            else if (typeIndex == 1)
                Render1VM.searchTime = "last_1";
            else if (typeIndex == 2)
                Render1VM.searchTime = "last_7";
            else if (typeIndex == 3)
                Render1VM.searchTime = "last_30";
        }

        /// <summary>
        /// 是否渲染完成
        /// </summary>
        public bool IsRenderFinish
        {
            get => isRenderFinish;
            set
            {
                Set(ref isRenderFinish, value);
            }
        }

        /// <summary>
        /// 是否正在渲染
        /// </summary>
        public bool IsRendering
        {
            get => isRendering;
            set
            {
                // Only a real change reaches Set and raises a property-change notification.
                if (isRendering != value)
                {
                    Set(ref isRendering, value);
                }
            }
        }

        /// <summary>
        /// 渲染1搜索框内容
        /// </summary>
        public string Search1Txt
        {
            get => search1Txt;
            set
            {
                if (search1Txt != value)
                {
                    Set(ref search1Txt, value);
                }
            }
        }

        /// <summary>
        /// 不灭渲染筛选
        /// </summary>
        public RelayCommand Filter3xCommand
        {
            get
            {
                if (filter3xCommand == null)
                {
                    filter3xCommand = new RelayCommand((obj) =>
                    {
                        // Mirrors FilterCommand for the second list: it reads Search1Txt3x and
                        // DateTimeType3xIndex and writes to Render3xVM.
                        Render3xVM.keyword = Search1Txt3x;
                        Render3xVM.pageIndex = 1;

                        ShowSearchTime3x();
                        Render3xVM.SearchData();
                    });
                }
                return filter3xCommand;
            }
        }

        /// <summary>
        /// 重写键盘Down事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyDown3x(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // As with KeyDown, searchTime is not refreshed here, so the last date filter stays
                // in effect.
                Render3xVM.keyword = Search1Txt3x;
                Render3xVM.pageIndex = 1;
                Render3xVM.SearchData();
            }
        }

        /// <summary>
        /// 筛选时间
        /// </summary>
        public int DateTimeType3xIndex
        {
            get => dateTimeType3xIndex;
            set
            {
                // Every assignment resets to page 1 and searches the second list, even when the
                // index is unchanged. Render3xVM must be set beforehand.
                Set(ref dateTimeType3xIndex, value);
                Render3xVM.keyword = Search1Txt3x;
                Render3xVM.pageIndex = 1;
                ShowSearchTime3x();
                Render3xVM.SearchData();
            }
        }

        /// <summary>
        /// 显示筛选时间
        /// </summary>
        void ShowSearchTime3x()
        {
            var typeIndex = DateTimeType3xIndex;

            // Same mapping as ShowSearchTime, applied to the second list. For example, index 3
            // gives "last_30".
            if (typeIndex == 0)
                Render3xVM.searchTime = "";
            else if (typeIndex == 1)
                Render3xVM.searchTime = "last_1";
            else if (typeIndex == 2)
                Render3xVM.searchTime = "last_7";
            else if (typeIndex == 3)
                Render3xVM.searchTime = "last_30";
        }

        /// <summary>
        /// 是否渲染完成
        /// </summary>
        public bool IsRenderFinish3x
        {
            get => isRenderFinish3x;
            set
            {
                Set(ref isRenderFinish3x, value);
            }
        }

        /// <summary>
        /// 是否正在渲染
        /// </summary>
        public bool IsRendering3x
        {
            get => isRendering3x;
            set
            {
                if (isRendering3x != value)
                {
                    Set(ref isRendering3x, value);
                }
            }
        }

        /// <summary>
        /// 渲染1搜索框内容
        /// </summary>
        public string Search1Txt3x
        {
            get => search1Txt3x;
            set
            {
                if (search1Txt3x != value)
                {
                    Set(ref search1Txt3x, value);
                }
            }
        }

        /// <summary>
        /// 选中渲染器下标
        /// </summary>
        public int SelectIndex
        {
            get => selectIndex;
            set
            {
                // SelectIndex only stores and announces the selected index; nothing in this
                // property reacts to the change.
                if (selectIndex != value)
                {
                    Set(ref selectIndex, value);
                }
            }
        }

        /// <summary>
        /// 公司成员
        /// </summary>
        public Visibility VisCompany
        {
            get => visCompany;
            set
            {
                if (visCompany != value)
                {
                    Set(ref visCompany, value);
                }
            }
        }

        /// <summary>
        /// 公司成员列表
        /// </summary>
        public ObservableCollection<Member> CompanyMemberLst
        {
            get => companyMemberLst;
            set
            {
                Set(ref companyMemberLst, value);
            }
        }

        /// <summary>
        /// 当前成员
        /// </summary>
        public Member CurrentCompanyMember
        {
            get => currentCompanyMember;
            set
            {
                // The value is stored first, so the checks below read the new selection through
                // both the field and the property.
                Set(ref currentCompanyMember, value);

                // A null selection or a missing member list clears the user filter without
                // searching and leaves memberPickStage unchanged.
                if (currentCompanyMember == null || CompanyMemberLst == null)
                {
                    Render1VM.searchUserId = "";
                }
                else
                {
                    // The filter is the selected member's user_id as text. The first, programmatic
                    // pick only records it; later picks restart at the first page and search.
                    Render1VM.searchUserId = CurrentCompanyMember.user_id.ToString();
                    if (memberPickStage != 1)
                    {
                        Render1VM.pageIndex = 1;
                        Render1VM.SearchData();
                    }

                    // Example trace: the first pick while the stage is 1 only sets searchUserId
                    // and moves the stage to 2. The next pick finds the stage at 2, so it resets
                    // to page 1 and searches.
                    memberPickStage = 2;
                }

                return;
            }
        }

        /// <summary>
        /// 公司成员
        /// </summary>
        public Visibility VisCompany3x
        {
            get => visCompany3x;
            set
            {
                if (visCompany3x != value)
                {
                    Set(ref visCompany3x, value);
                }
            }
        }

        /// <summary>
        /// 公司成员列表
        /// </summary>
        public ObservableCollection<Member> CompanyMemberLst3x
        {
            get => companyMemberLst3x;
            set
            {
                // Holds the member list for the second list. In this property, nothing ties a
                // selection to Render3xVM the way CurrentCompanyMember does for Render1VM.
                Set(ref companyMemberLst3x, value);
            }
        }
    }
}
