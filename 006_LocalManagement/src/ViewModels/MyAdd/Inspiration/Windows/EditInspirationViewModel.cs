/*
 * Backs a window for editing one inspiration item. The constructor keeps the passed-in
 * InspirationInfo and its cover image, and LoadData fetches the item's detail to fill the name,
 * category, description, source link and tags. The user edits tags through AddResTag and
 * DeleteResTag, and the category through OpenClassifyView, which also sets IsModifyClassify.
 * ExecuteTask checks modify permission and sends the edited fields back. On success it copies them
 * into the same InspirationInfo, and reloads the category panel if the category was picked.
 * DetermineExecute closes the window only after that save succeeds.
 */
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// 编辑灵感窗口 模型
    /// </summary>
    public class EditInspirationViewModel : ScreenEx
    { /// <summary>
      /// 资源信息 集
      /// </summary>
        readonly InspirationInfo insInfo;

        /// <summary>
        /// 图片缓存资源
        /// </summary>
        private string inspirationImageCache;
        public string InspirationImageCache
        {
            get { return inspirationImageCache; }
            set
            {
                inspirationImageCache = value;
            }
        }

        /// <summary>
        /// Set only by OpenClassifyView and read by ExecuteTask to decide whether the category tree
        /// is reloaded; its setter does not go through Set, so it raises no change notification.
        /// </summary>
        bool isModifyClassify;
        public bool IsModifyClassify
        {
            get => isModifyClassify;
            set
            {
                isModifyClassify = value;
            }
        }

        private string resName;
        /// <summary>
        /// 名称
        /// </summary>
        public string ResName
        {
            get { return resName; }
            set
            {
                Set(ref resName, value);
            }
        }

        private InspirationNode selClassify;
        /// <summary>
        /// 分类
        /// </summary>
        public InspirationNode SelClassify
        {
            get => selClassify;
            set
            {
                Set(ref selClassify, value);
            }
        }

        private string selClassifyName;
        /// <summary>
        /// 分类名
        /// </summary>
        public string SelClassifyName
        {
            get => selClassifyName;
            set
            {
                Set(ref selClassifyName, value);
            }
        }

        ObservableCollection<TagNode> tagItems;
        /// <summary>
        /// 资源的标签
        /// </summary>
        public ObservableCollection<TagNode> TagItems
        {
            get { return tagItems; }
            set
            {
                Set(ref tagItems, value);
            }
        }

        private string resDescribe;
        /// <summary>
        /// 资源描述
        /// </summary>
        public string ResDescribe
        {
            get { return resDescribe; }
            set
            {
                Set(ref resDescribe, value);
            }
        }

        private string resSourceLink;
        /// <summary>
        /// 资源来源地址
        /// </summary>
        public string ResSourceLink
        {
            get { return resSourceLink; }
            set
            {
                Set(ref resSourceLink, value);
            }
        }

        public EditInspirationViewModel(InspirationInfo insInfo)
        {
            this.insInfo = insInfo;
            TagItems = new ObservableCollection<TagNode>();

            InspirationImageCache = insInfo.CoverImageUrl;

            CacheUtil.SetPageCache(this, Key_PageCacheType.仅缓存第1次启动时的数据);
        }

        /// <summary>
        /// On a failed detail request a message is shown and every field keeps its constructor
        /// default: empty tags and null text.
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();
            var res = await MyAddApi.GetInspirationApi().GetResDetailAsync(insInfo.ApiInfo.inspiration_id);
            if (!res.IsOk)
            {
                ShowMessage("获取该灵感详情失败! 原因 " + res.msg);
                return;
            }
            var apiInfo = res.data;
            ResName = apiInfo.name;

            var insClassifyProvider = GlobalCache.GetDataTypeContentPanel(DataType.Inspiration)?.InsClassifyContent?.InsClassifyViewModel;
            // The category is resolved only when the inspiration panel's category view model
            // exists and the API returned a class_id. Otherwise SelClassify stays null and the
            // next line falls back to the default node's name.
            if (insClassifyProvider != null && apiInfo.class_id.HasValue)
            {
                SelClassify = await insClassifyProvider.GetTreeNodeById(apiInfo.class_id.Value);
            }
            SelClassifyName = SelClassify?.Name ?? InspirationNode.CreateDefaultNode().Name;
            ResDescribe = apiInfo.describe;
            ResSourceLink = apiInfo.from_url;

            // Tags arrive as one string split by TagNode.SplitTagName. Only names found in the
            // global inspiration tag list become TagItems, so a stored name missing from that list
            // is not shown and is left out of the tags sent on the next save.
            var tags = TagNode.SplitTagName(apiInfo.tags);
            if (tags.Any())
            {
                var tagList = await GlobalCache.GetTagListAsync(DataType.Inspiration, true);
                if (tagList.Any())
                {
                    this.TagItems.AddRange(tagList.Where(t => tags.Contains(t.Name)));
                }
            }
        }

        /// <summary>
        /// 确认修改
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> ExecuteTask()
        {
            // Without modify permission nothing is sent and false keeps the window open.
            if (!PermissionUtil.IsCanOperate(DataType.Inspiration, PelneZa.Enums.OperateType.Modify)) return false;

            //先获取出数据
            var inspirationAddInfo = new InspirationAddInfo();

            inspirationAddInfo.inspiration_id = (insInfo.ApiInfo.inspiration_id);
            // An empty or null name is saved as "未命名". A null description or link is sent as an
            // empty string, and class_id stays null when no category is selected.
            inspirationAddInfo.name = string.IsNullOrEmpty(ResName) ? "未命名" : ResName;
            inspirationAddInfo.describe = ResDescribe ?? "";
            inspirationAddInfo.class_id = SelClassify?.Id;
            inspirationAddInfo.from_url = ResSourceLink ?? "";
            // TagItems are joined back into one string with TagNode.MergeTagName, the reverse of
            // the split done in LoadData.
            inspirationAddInfo.tags = TagNode.MergeTagName(TagItems.Select(t => t.Name));

            var res = await MyAddApi.GetInspirationApi().EditResAsync(inspirationAddInfo);
            if (res.IsOk)
            {
                //修改此对象的数据
                insInfo.ResName = inspirationAddInfo.name;
                // Only these fields are copied back into the caller's InspirationInfo, so the list
                // showing it can reflect the edit without refetching.
                insInfo.ApiInfo.from_url = (inspirationAddInfo.from_url);
                insInfo.ApiInfo.tags = (inspirationAddInfo.tags);
                // Derived from the saved link: "" gives false, and any non-empty URL gives true.
                insInfo.IsHaveInspirationLink = (!string.IsNullOrEmpty(inspirationAddInfo.from_url));
                // A null class_id leaves the previous category on the local object rather than
                // clearing it.
                if (inspirationAddInfo.class_id.HasValue)
                {
                    insInfo.ApiInfo.class_id = inspirationAddInfo.class_id.Value;
                }
                // The reload happens whenever a category was confirmed in the picker, even if it
                // is the same one as before.
                if (IsModifyClassify)
                {
                    var viewConstent = GlobalCache.GetDataTypeContentPanel(DataType.Inspiration);
                    if (viewConstent != null)
                    {
                        // The reload is started but not awaited, so ExecuteTask returns before the
                        // tree is refreshed.
                        viewConstent.InsClassifyContent.InsClassifyViewModel.LoadViewDataAsync();
                    }
                }
                return true;
            }
            else
            {
                ShowMessage("修改该灵感链接失败! 原因 " + res.msg);
            }
            return false;
        }

        /// <summary>
        /// 确定：修改保存成功后以确定关闭，失败时窗口留着
        /// </summary>
        public async void DetermineExecute()
        {
            // Determine runs only when the save returns true. On a permission or API failure the
            // window stays open with the user's edits.
            if (await ExecuteTask())
            {
                Determine();
            }
        }

        /// <summary>
        /// 添加资源标签
        /// </summary>
        /// <param name="e"></param>
        public async void AddResTag(MouseButtonEventArgs e)
        {
            // A click that starts inside a Button bound to a TagNode is treated as that tag's
            // delete button. A click anywhere else opens the tag picker.
            var obj = e.OriginalSource as FrameworkElement;
            TagNode? tag = null;
            if (obj != null)
            {
                var btn = obj.GetVisualParent<Button>();
                if (btn != null)
                {
                    tag = btn.DataContext as TagNode;
                }
            }
            if (tag != null)
            {
                //不为空，表示点击的是删除事件
                DeleteResTag(tag);
                return;
            }

            // The picker is preloaded with the current tag names so they appear already selected.
            TagViewModel viewModel = new TagViewModel(DataType.Inspiration, TagItems.Select(i => i.Name));
            viewModel.IsShowDetermineBtn = true;

            // Only a true result replaces the whole TagItems list with the picker's selection. A
            // false or null result leaves the tags unchanged.
            if (await TagViewModel.OpenTagView(viewModel, "") == true)
            {
                TagItems.Clear();
                TagItems.AddRange(viewModel.GetSelectedItems());
            }
        }
        /// <summary>
        /// 删除资源标签
        /// </summary>
        /// <param name="tag">The resource tag.</param>
        public void DeleteResTag(TagNode tag)
        {
            TagItems.Remove(tag);
        }

        /// <summary>
        /// 选择分类
        /// </summary>
        /// <returns></returns>
        public async void OpenClassifyView()
        {
            // Item1 tells whether a category was confirmed and Item2 carries the chosen node.
            // Cancelling leaves SelClassify, its name and IsModifyClassify untouched.
            var result = await SelectInsClassifyViewModel.OpenClassifyView(null);
            //选择好了
            if (result.Item1)
            {
                SelClassify = result.Item2;
                SelClassifyName = SelClassify.Name;
                IsModifyClassify = true;
            }
        }

    }
}
