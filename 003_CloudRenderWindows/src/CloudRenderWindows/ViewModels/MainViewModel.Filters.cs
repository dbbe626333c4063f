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
        private Render1ViewModel IOqx0id5Oa;
        private Render3xViewModel f4nxjeBxtx;
        private AppType pe1xD1k5RY;
        private RelayCommand ou3xLOT6KD;
        private RelayCommand svAxfv66R3;
        private RelayCommand vV5xYog8qa;
        private int WWWxZPx7jS;
        private bool UswxI5GpD8;
        private bool vkRxShaeAY;
        private string snqxbLSlPV;
        private RelayCommand T8qxBQn8Kw;
        private int FrWxvVlxoV;
        private bool N6Yx6KGX0n;
        private bool mv5xHIWejG;
        private string PLuxgUS4gT;
        private int qLyxUwLDAk;
        private Visibility x6nxsBJ3EF;
        private ObservableCollection<Member> DPkx1Likun;
        private Member UwrxcwlFtO;
        private Visibility opHx5d9WDe;
        private ObservableCollection<Member> cHHxXx1AJ3;
        private int w7AxQLOFIn = 1;

        /// <summary>
        /// 渲染1ViewModel
        /// </summary>
        public Render1ViewModel Render1VM
        {
            get => IOqx0id5Oa;
            set
            {
                Set(ref IOqx0id5Oa, value);
            }
        }

        /// <summary>
        /// 不灭渲染ViewModel
        /// </summary>
        public Render3xViewModel Render3xVM
        {
            get => f4nxjeBxtx;
            set
            {
                Set(ref f4nxjeBxtx, value);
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
            get => pe1xD1k5RY;
            set
            {
                if (pe1xD1k5RY != value)
                {
                    pe1xD1k5RY = value;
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
                // The command is created lazily once and the same instance is returned afterwards.
                if (ou3xLOT6KD == null)
                {
                    ou3xLOT6KD = new RelayCommand((btn) =>
                    {
                        SetRenderQueueWork(btn);
                    });
                }
                return ou3xLOT6KD;
            }
        }

        /// <summary>
        /// 友情链接
        /// </summary>
        public RelayCommand SettingCmd
        {
            get
            {
                if (svAxfv66R3 == null)
                {
                    svAxfv66R3 = new RelayCommand((obj) =>
                    {
                        RenderSettingFunc(obj);
                    });
                }
                return svAxfv66R3;
            }
        }

        /// <summary>
        /// 充值
        /// </summary>
        public void Recharge()
        {
            Tuple<RechargeTypeEnum, RechargePageEnum> msg = null;

            var rechargeType = RechargeTypeEnum.Common;
            // Chinese-language builds open the HFQ recharge type; all others open Common.
            if (LanguageManager.Instance.Current.Type == Language.Chinese)
                rechargeType = RechargeTypeEnum.HFQ;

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

            // The mapping is the reverse of Recharge: Chinese-language builds send Common and
            // other languages send HFQ.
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
            // The page address is the configured WebUrl joined directly to the relative path, so
            // WebUrl must carry whatever separator the path needs.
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
                if (vV5xYog8qa == null)
                {
                    vV5xYog8qa = new RelayCommand((obj) =>
                    {
                        Render1VM.keyword = Search1Txt;
                        Render1VM.pageIndex = 1;

                        // searchTime must be set before SearchData so the query uses the current
                        // time range.
                        ShowSearchTime();

                        Render1VM.SearchData();
                    });
                }
                return vV5xYog8qa;
            }
        }

        /// <summary>
        /// 重写键盘Down事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyDown(object sender, KeyEventArgs e)
        {
            // Enter searches by keyword only; searchTime is not refreshed here, so the value set
            // by the last filter or time change still applies.
            if (e.Key == Key.Enter)
            {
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
            get => WWWxZPx7jS;
            set
            {
                // Store the new index first, because ShowSearchTime reads DateTimeTypeIndex. Every
                // set reruns the search from page 1, even when the value is unchanged.
                Set(ref WWWxZPx7jS, value);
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

            // Index 0 clears the time filter and 1 to 3 map to "last_1", "last_7" and "last_30".
            // Any other index leaves the previous searchTime in place.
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
            get => UswxI5GpD8;
            set
            {
                Set(ref UswxI5GpD8, value);
            }
        }

        /// <summary>
        /// 是否正在渲染
        /// </summary>
        public bool IsRendering
        {
            get => vkRxShaeAY;
            set
            {
                if (vkRxShaeAY != value)
                {
                    Set(ref vkRxShaeAY, value);
                }
            }
        }

        /// <summary>
        /// 渲染1搜索框内容
        /// </summary>
        public string Search1Txt
        {
            get => snqxbLSlPV;
            set
            {
                if (snqxbLSlPV != value)
                {
                    Set(ref snqxbLSlPV, value);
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
                if (T8qxBQn8Kw == null)
                {
                    T8qxBQn8Kw = new RelayCommand((obj) =>
                    {
                        Render3xVM.keyword = Search1Txt3x;
                        Render3xVM.pageIndex = 1;

                        ShowSearchTime3x();
                        Render3xVM.SearchData();
                    });
                }
                return T8qxBQn8Kw;
            }
        }

        /// <summary>
        /// 重写键盘Down事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyDown3x(object sender, KeyEventArgs e)
        {
            // Same as KeyDown but for the 3x list; the time range is not refreshed here either.
            if (e.Key == Key.Enter)
            {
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
            get => FrWxvVlxoV;
            set
            {
                // Store the new index first, because ShowSearchTime3x reads DateTimeType3xIndex.
                Set(ref FrWxvVlxoV, value);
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

            // Same mapping as ShowSearchTime, applied to the 3x list.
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
            get => N6Yx6KGX0n;
            set
            {
                Set(ref N6Yx6KGX0n, value);
            }
        }

        /// <summary>
        /// 是否正在渲染
        /// </summary>
        public bool IsRendering3x
        {
            get => mv5xHIWejG;
            set
            {
                if (mv5xHIWejG != value)
                {
                    Set(ref mv5xHIWejG, value);
                }
            }
        }

        /// <summary>
        /// 渲染1搜索框内容
        /// </summary>
        public string Search1Txt3x
        {
            get => PLuxgUS4gT;
            set
            {
                if (PLuxgUS4gT != value)
                {
                    Set(ref PLuxgUS4gT, value);
                }
            }
        }

        /// <summary>
        /// 选中渲染器下标
        /// </summary>
        public int SelectIndex
        {
            get => qLyxUwLDAk;
            set
            {
                if (qLyxUwLDAk != value)
                {
                    Set(ref qLyxUwLDAk, value);
                }
            }
        }

        /// <summary>
        /// 公司成员
        /// </summary>
        public Visibility VisCompany
        {
            get => x6nxsBJ3EF;
            set
            {
                if (x6nxsBJ3EF != value)
                {
                    Set(ref x6nxsBJ3EF, value);
                }
            }
        }

        /// <summary>
        /// 公司成员列表
        /// </summary>
        public ObservableCollection<Member> CompanyMemberLst
        {
            get => DPkx1Likun;
            set
            {
                Set(ref DPkx1Likun, value);
            }
        }

        /// <summary>
        /// 当前成员
        /// </summary>
        public Member CurrentCompanyMember
        {
            get => UwrxcwlFtO;
            set
            {
                Set(ref UwrxcwlFtO, value);

                // A null member or a list not yet loaded clears the user filter without rerunning
                // the search; the cleared filter applies on the next search.
                if (UwrxcwlFtO == null || CompanyMemberLst == null)
                {
                    Render1VM.searchUserId = "";
                }
                else
                {
                    // The filter is the selected member's user_id as text. The first, programmatic
                    // pick only records it; later picks restart at the first page and search.
                    Render1VM.searchUserId = CurrentCompanyMember.user_id.ToString();
                    if (w7AxQLOFIn != 1)
                    {
                        Render1VM.pageIndex = 1;
                        Render1VM.SearchData();
                    }

                    w7AxQLOFIn = 2;
                }

                return;
            }
        }

        /// <summary>
        /// 公司成员
        /// </summary>
        public Visibility VisCompany3x
        {
            get => opHx5d9WDe;
            set
            {
                if (opHx5d9WDe != value)
                {
                    Set(ref opHx5d9WDe, value);
                }
            }
        }

        /// <summary>
        /// 公司成员列表
        /// </summary>
        public ObservableCollection<Member> CompanyMemberLst3x
        {
            get => cHHxXx1AJ3;
            set
            {
                Set(ref cHHxXx1AJ3, value);
            }
        }
    }
}
