using PelneZa.Models;
using RalriLia.Shared.Render;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace PelneZa.ViewModels
{
    /// <summary>
    /// 收藏夹：标签（收藏夹）列表与所选标签内的资源
    /// </summary>
    public class CollectViewModel : ScreenEx
    {
        /// <summary>
        /// 打开一个资源的详情（参数为详情地址）
        /// </summary>
        private readonly Action<string> openAction;

        public CollectViewModel()
        {
        }

        public CollectViewModel(List<ResDto> res, Action<string> open)
        {
            CurrentRess = res;
            openAction = open;
            InitData();
        }

        /// <summary>
        /// 当前详情的资源
        /// </summary>
        public List<ResDto> CurrentRess { get; set; } = new List<ResDto>();

        private ResType selResType;
        public ResType SelResType { get => selResType; set => SetAndNotify(ref selResType, value); }

        private bool isShowDownload = true;
        public bool IsShowDownload { get => isShowDownload; set => SetAndNotify(ref isShowDownload, value); }

        private bool isShowCommunity;
        public bool IsShowCommunity { get => isShowCommunity; set => SetAndNotify(ref isShowCommunity, value); }

        private ObservableCollection<TagInfo> tags = new ObservableCollection<TagInfo>();
        public ObservableCollection<TagInfo> Tags { get => tags; set => SetAndNotify(ref tags, value); }

        private CollectTagInfo currentTag;
        public CollectTagInfo CurrentTag { get => currentTag; set => SetAndNotify(ref currentTag, value); }

        private List<ResDto> resDtos = new List<ResDto>();
        public List<ResDto> ResDtos { get => resDtos; set => SetAndNotify(ref resDtos, value); }

        public List<ResDto> CurrentImageList { get; set; } = new List<ResDto>();

        private bool isBusy;
        public bool IsBusy { get => isBusy; set => SetAndNotify(ref isBusy, value); }

        private string backPathText = "";
        public string BackPathText { get => backPathText; set => SetAndNotify(ref backPathText, value); }

        private Visibility txtListEmpty = Visibility.Hidden;
        public Visibility TxtListEmpty { get => txtListEmpty; set => SetAndNotify(ref txtListEmpty, value); }

        /// <summary>
        /// 标签内容的分页
        /// </summary>
        protected CollectDetailParams uiP = new CollectDetailParams { pagecount = 50 };

        /// <summary>
        /// 读取收藏夹（标签）列表并打开第一个
        /// </summary>
        public async void InitData()
        {
            var res = CurrentRess?.FirstOrDefault();
            var list = await LykApi.GetDownloadApi().GetCollectTags(new CollectParams
            {
                user_token = LykApi.GetUserToken(),
                pageindex = 0,
                pagecount = 50,
                res_type = res == null ? 0 : (int)res.ResType
            }) ?? new List<CollectTagInfo>();
            Tags = new ObservableCollection<TagInfo>(list.Select(o => new TagInfo { CurrentTag = o, IsEdit = false }));
            await LoadTag(Tags.FirstOrDefault());
        }

        /// <summary>
        /// 选择一个标签：把要收藏的资源加入它，再打开它
        /// </summary>
        public async System.Threading.Tasks.Task SelectTag(TagInfo tag)
        {
            await LoadTag(tag, true);
        }

        /// <summary>
        /// 打开一个标签：读取它的第一页（collect 时先把 <see cref="CurrentRess"/> 加入该标签）
        /// </summary>
        private async System.Threading.Tasks.Task LoadTag(TagInfo tag, bool collect = false)
        {
            if (tag == null || IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                if (collect && CurrentRess != null)
                {
                    foreach (var failure in await RequestManager.AddToTag(tag.CurrentTag.TagId, CurrentRess))
                    {
                        GlobalInfo.Tip.ShowBottomLeftTip(failure);
                    }
                }
                CurrentTag = tag.CurrentTag;
                BackPathText = "";
                ResDtos = await WebCache.instance.GetDataList(uiP, true, DataType.collectfile, new DataPost { tagId = CurrentTag.TagId });
                TxtListEmpty = ResDtos.Count == 0 ? Visibility.Visible : Visibility.Hidden;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// 读取所选标签的下一页并接在列表后
        /// </summary>
        public async void LoadNextPage()
        {
            if (CurrentTag == null || IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                var next = await WebCache.instance.GetDataList(uiP, false, DataType.collectfile, new DataPost { tagId = CurrentTag.TagId, collectPath = BackPathText });
                if (next.Count > 0)
                {
                    ResDtos = ResDtos.Concat(next).ToList();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async void PreviousTag()
        {
            var index = Tags.IndexOf(Tags.FirstOrDefault(o => o.CurrentTag == CurrentTag));
            if (index > 0)
            {
                await LoadTag(Tags[index - 1]);
            }
        }

        public async void NextTag()
        {
            var index = Tags.IndexOf(Tags.FirstOrDefault(o => o.CurrentTag == CurrentTag));
            if (index < Tags.Count - 1)
            {
                await LoadTag(Tags[index + 1]);
            }
        }

        /// <summary>
        /// 按名称筛选标签
        /// </summary>
        public void SearchTag(string text)
        {
            foreach (var tag in Tags)
            {
                tag.IsShow = string.IsNullOrEmpty(text) || (tag.CurrentTag?.TagName ?? "").Contains(text);
            }
        }

        /// <summary>
        /// 新建标签（收藏夹）
        /// </summary>
        public async void AddNewTag(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            var result = await LykApi.GetDownloadApi().AddTag(new { user_token = LykApi.GetUserToken(), tag_name = name });
            if (result != null && result.IsOk && result.data != null)
            {
                Tags.Add(new TagInfo { CurrentTag = new CollectTagInfo { TagId = result.data.TagId, TagName = name }, IsEdit = false });
            }
        }

        /// <summary>
        /// 在详情页打开资源
        /// </summary>
        public void OpenRes(ResDto res)
        {
            if (res != null)
            {
                openAction?.Invoke(ResUrl.DetailUrl + res.LLID);
            }
        }

        public void ShowDownload()
        {
            IsShowCommunity = false;
            IsShowDownload = true;
        }

        public void ShowCommunity()
        {
            IsShowDownload = false;
            IsShowCommunity = true;
        }

        /// <summary>
        /// 重新读取当前标签
        /// </summary>
        public async void RefreshSocial()
        {
            var tag = Tags.FirstOrDefault(o => o.CurrentTag == CurrentTag);
            if (tag == null)
            {
                InitData();
                return;
            }
            await LoadTag(tag);
        }
    }
}
