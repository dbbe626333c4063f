using Caliburn.Micro;
using PelneZa.Models;
using System.Threading.Tasks;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 资源图片面板：按搜索条件分页取资源列表并显示
    /// </summary>
    public class ImagePanelViewModel : ScreenEx
    {
        private SearchResInfo _searchCondition;
        private int _itemPanelHeight = 200;
        private int _viewMode = 1;
        private bool _isShowResInfo;
        private bool _isBusy;

        public ImagePanelViewModel(SearchResInfo searchInfo, bool isOnline)
        {
            _searchCondition = searchInfo;
            IsOnline = isOnline;
        }

        /// <summary>
        /// 在线资源（否则为下载过的资源）
        /// </summary>
        public bool IsOnline { get; }

        /// <summary>
        /// 搜索条件
        /// </summary>
        public SearchResInfo SearchCondition
        {
            get => _searchCondition;
            set { _searchCondition = value; NotifyOfPropertyChange(); NotifyOfPropertyChange(nameof(CurrModel)); }
        }

        /// <summary>
        /// 当前的搜索条件（同 <see cref="SearchCondition"/>）
        /// </summary>
        public SearchResInfo CurrModel
        {
            get => SearchCondition;
            set => SearchCondition = value;
        }

        /// <summary>
        /// 当前页的资源
        /// </summary>
        public BindableCollection<ResDto> ResList { get; } = new BindableCollection<ResDto>();

        /// <summary>
        /// 每项的高度
        /// </summary>
        public int ItemPanelHeight
        {
            get => _itemPanelHeight;
            set { _itemPanelHeight = value; NotifyOfPropertyChange(); }
        }

        /// <summary>
        /// 显示方式：1 大图，2 列表
        /// </summary>
        public int ViewMode
        {
            get => _viewMode;
            set { _viewMode = value; NotifyOfPropertyChange(); }
        }

        /// <summary>
        /// 显示资源信息
        /// </summary>
        public bool IsShowResInfo
        {
            get => _isShowResInfo;
            set { _isShowResInfo = value; NotifyOfPropertyChange(); }
        }

        /// <summary>
        /// 正在加载
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; NotifyOfPropertyChange(); }
        }

        /// <summary>
        /// 取当前条件下的一页资源：在线资源用搜索接口，否则用下载搜索接口
        /// </summary>
        public virtual async Task<ResLstDto> GetPageLst()
        {
            var api = LykApi.GetHomePageApi();
            return IsOnline
                ? await api.GetOnlinePageForSearch(SearchCondition)
                : await api.GetDownloadSearch(SearchCondition);
        }

        /// <summary>
        /// 搜索：参数为 <see cref="SearchResInfo"/> 时以它为新的条件，然后重新取当前页
        /// </summary>
        public async Task SearchAsync(object param)
        {
            if (param is SearchResInfo searchInfo)
                SearchCondition = searchInfo;
            IsBusy = true;
            try
            {
                var page = await GetPageLst();
                ResList.Clear();
                if (page?.list != null)
                    ResList.AddRange(page.list);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override async void LoadData()
        {
            await SearchAsync(null);
        }

        /// <summary>
        /// 打开资源详情：列表的资源都来自服务端，在详情窗口中作为在线资源打开
        /// </summary>
        public void OpenDetail(ResDto res)
        {
            IoC.Get<Detail.ResDetailMainViewModel>().AddOrUpdate(res, 2, 0, 0);
        }
    }
}
