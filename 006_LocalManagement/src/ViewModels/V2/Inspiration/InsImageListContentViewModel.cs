/*
 * Drives the inspiration image-list screen: it builds a filter view model and an image view model
 * over a shared DataTypeContent, restores the image zoom and detail-info display settings from
 * GlobalCache.LocalPluginConfig, and relays toolbar, advert and classify-menu commands. LoadData
 * must run before most members work, because InsImageViewModel and InsImageFilterViewModel are
 * only created there. Setting LocalManagementItemHeight or IsShowResDetailInfo routes through
 * private Record methods. These store the value, push it into the image view model and write it
 * back to the config. Classify-tree commands are handed to
 * Root.InsClassifyContent.InsClassifyViewModel.
 */
using PelneZa;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using LocalManagement.ViewModels.V2.Inspiration.InsImageListContent;
using LocalManagement.Models.V2.Api;
using LocalManagement.Enums;
using LocalManagement.ViewModels.V2.Inspiration.RightMenu;

namespace LocalManagement.ViewModels.V2.Inspiration
{
    /// <summary>
    /// The constructor only stores the root, so the child view models stay null until LoadData
    /// runs.
    /// </summary>
    public class InsImageListContentViewModel : ScreenEx, Interfaces.IImageListContent
    {
        /// <summary>
        /// 资源类型
        /// </summary>
        private readonly DataType _dataType = DataType.I;

        /// <summary>
        /// 该导航对应数据
        /// </summary>
        private readonly DataTypeContent _root;

        /// <summary>
        /// 任务栈
        /// </summary>
        private readonly TaskStack _taskStack = new TaskStack();

        /// <summary>
        /// 该导航对应数据
        /// </summary>
        public DataType DataType => _dataType;

        /// <summary>
        /// 该导航对应数据
        /// </summary>
        public DataTypeContent Root => _root;

        /// <summary>
        /// 广告回调
        /// </summary>
        public Action<AdvertInfo> SetAdvertInfo { get; set; }

        /// <summary>
        /// 筛选数据
        /// </summary>
        private InsImageFilterViewModel _InsImageFilterViewModel;

        /// <summary>
        /// 筛选数据
        /// </summary>
        public InsImageFilterViewModel InsImageFilterViewModel
        {
            get { return _InsImageFilterViewModel; }
            set { Set(ref _InsImageFilterViewModel, value); }
        }/// <summary>
         /// 图片列表
         /// </summary>
        private InsImageViewModel _InsImageViewModel;

        /// <summary>
        /// 图片列表
        /// </summary>
        public InsImageViewModel InsImageViewModel
        {
            get { return _InsImageViewModel; }
            set { Set(ref _InsImageViewModel, value); }
        }

        /// <summary>
        /// 是否显示作品详情信息
        /// </summary>
        private bool _isShowResDetailInfo = true;
        /// <summary>
        /// 是否显示作品详情信息
        /// </summary>
        public bool IsShowResDetailInfo
        {
            get { return _isShowResDetailInfo; }
            set
            {
                // Goes through RecordIsShowResDetailInfo with isCallBackSet left at true. A bound
                // change therefore logs the behaviour, reloads the image list and persists the
                // flag, not just stores it.
                RecordIsShowResDetailInfo(value);
            }
        }

        /// <summary>
        /// 图片缩放值
        /// </summary>
        private int _localManagementItemHeight = 0;

        /// <summary>
        /// 图片缩放值
        /// </summary>
        public int LocalManagementItemHeight
        {
            get { return _localManagementItemHeight; }
            set
            {
                // Passing true means a user change also resizes InsImageViewModel and schedules
                // the config write. LoadData passes false instead.
                RecordImageZoom(value, true);
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string _title;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        /// <summary>
        /// 是否显示广告
        /// </summary>
        private bool _IsShowAdvertisement = true;

        /// <summary>
        /// 是否显示广告
        /// </summary>
        public bool IsShowAdvertisement
        {
            get { return _IsShowAdvertisement; }
            set { Set(ref _IsShowAdvertisement, value); }
        }

        /// <summary>
        /// 广告内容
        /// </summary>
        private string _advertisementContent;

        /// <summary>
        /// 广告内容
        /// </summary>
        public string AdvertisementContent
        {
            get { return _advertisementContent; }
            set { Set(ref _advertisementContent, value); }
        }

        /// <summary>
        /// 广告链接
        /// </summary>
        private string _advertisementContentLink;

        /// <summary>
        /// 广告链接
        /// </summary>
        public string AdvertisementContentLink
        {
            get { return _advertisementContentLink; }
            // Plain assignment, unlike the other properties, so no Set call is made when the link
            // changes.
            set { _advertisementContentLink = value; }
        }

        public InsImageListContentViewModel(DataTypeContent root)
        {
            this._root = root;
        }

        /// <summary>
        /// 任务栈
        /// </summary>
        private TaskStack TaskStack => _taskStack;

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <returns></returns>
        public async override void LoadData()
        {
            base.LoadData();

            #region ==初始化界面数据==

            #region ==读取或者初始化界面显示方式==

            // GetImageZoom never returns less than 260, so the view always starts at 260 or above.
            int value = GetImageZoom();
            // The false flag stores the value only. Nothing is saved, and InsImageViewModel does
            // not exist yet to receive it.
            RecordImageZoom(value, false);

            // 作品详细信息
            bool isShowResDetailInfo = GetIsShowResDetailInfo();
            // Also false: this stores the flag only, so it skips the list reload and the config
            // write that a user toggle would trigger.
            RecordIsShowResDetailInfo(isShowResDetailInfo, false);

            #endregion
            // 筛选界面
            this.InsImageFilterViewModel = new InsImageFilterViewModel(this.Root);

            // 图片区域
            InsImageViewModel ledv = new InsImageViewModel(this);
            // The image area starts at the restored zoom. Text area height is fixed at 24 here and
            // nothing else in this class changes it.
            ledv.ImageAreaHeight = value;
            ledv.TextAreaHeight = 24;
            this.InsImageViewModel = ledv;

            // 等待左侧分类菜单数据加载
            var insClassifyContent = this.Root.InsClassifyContent;
            // Polls the classify panel's IsLoadDataEnd for a bounded time. top starts at 10 and is
            // decremented before the zero test. The loop runs at most ten checks with nine 50 ms
            // sleeps between them, about 450 ms in all. The returned flag is not inspected, so the
            // code below runs even if loading has not finished.
            await Task.Run(() =>
            {
                int top = 10;
                while (true)
                {
                    if (insClassifyContent.IsLoadDataEnd == true || (top -= 1) == 0) { break; }
                    System.Threading.Thread.Sleep(50);
                }
                return insClassifyContent.IsLoadDataEnd;
            });

            var InsClassifyViewModel = insClassifyContent.InsClassifyViewModel;
            // Combines the current InsImageViewModel's ShowInspirationClassifyResList into the
            // SelNodeAction multicast delegate. Selecting a classify node then also shows that
            // node's resources, and any handlers already attached keep running.
            InsClassifyViewModel.SelNodeAction
                = InsClassifyViewModel.SelNodeAction + InsImageViewModel.ShowInspirationClassifyResList;

            #endregion
        }

        /// <summary>
        /// 记录图片缩放值
        /// </summary>
        /// <param name="value"></param>
        private void RecordImageZoom(int value, bool isCallBackSet)
        {
            #region ==记录图片缩放值==

            // Local function handed to TaskStack. It logs the zoom behaviour, writes the value
            // into the config element and returns a 2-second delay task. It captures value, so
            // each scheduled call writes the zoom it was created with.
            Task saveImageZoom()
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.ImageListZoom);

                GlobalCache.LocalPluginConfig.SetElementValue(new XElement(EnumHelper.GetDescription
                    (LocalManagement.Enums.ConfigChildNodeName.ImageListZoom), value));

                return Task.Delay(2000);
            }

            // The field is stored through Set first, so it is updated even when the method returns
            // early below.
            Set(ref _localManagementItemHeight, value, "LocalManagementItemHeight");

            if (isCallBackSet == false)
            {
                return;
            }

            if (this.InsImageViewModel != null)
            {
                this.InsImageViewModel.ImageAreaHeight = value;
            }

            // Only user-driven zoom changes get here. The config write is scheduled through
            // TaskStack rather than done at once.
            this.TaskStack.Schedule(saveImageZoom);
            #endregion
        }

        /// <summary>
        /// 读取图片缩放值
        /// </summary>
        /// <returns></returns>
        private int GetImageZoom()
        {
            #region ==读取图片缩放值==

            var element = GlobalCache.LocalPluginConfig.Element(EnumHelper.GetDescription
                (LocalManagement.Enums.ConfigChildNodeName.ImageListZoom));
            // A missing element or an empty value falls back to 260.
            if (string.IsNullOrEmpty(element?.Value)) { return 260; }
            int imageZoomConfigByInteger;
            if (!int.TryParse(element.Value, out imageZoomConfigByInteger)) { return 260; }

            // Values below 260 are raised to 260. For example, "180" gives 260 and "320" gives
            // 320.
            return imageZoomConfigByInteger < 260 ? 260 : imageZoomConfigByInteger;

            #endregion
        }

        /// <summary>
        /// 记录是否显示作品详情信息
        /// </summary>
        /// <param name="e"></param>
        /// <param name="isCallBackSet"></param>
        private void RecordIsShowResDetailInfo(bool e, bool isCallBackSet = true)
        {
            #region ==记录是否显示作品详情信息==

            // Stored before the early return, so the flag is set both at start-up and on user
            // changes.
            this.Set(ref _isShowResDetailInfo, e, "IsShowResDetailInfo");

            if (isCallBackSet == false)
            {
                return;
            }

            // Only user changes reach here. They reload the list, then persist the flag.
            GlobalCache.RecordUserBehavior(BehaviorUid.SettingView1);

            // The image list is reloaded before the flag is written to config.
            var model = this;

            // 刷新图片区域
            model.InsImageViewModel?.LoadViewData();

            // 记录在配置节点
            GlobalCache.LocalPluginConfig.SetElementValue(new XElement(EnumHelper.GetDescription
               (LocalManagement.Enums.ConfigChildNodeName.ShowMinPreviewMaximage), e));

            #endregion
        }

        /// <summary>
        /// 读取是否显示作品详情信息
        /// </summary>
        /// <returns></returns>
        private bool GetIsShowResDetailInfo()
        {
            #region ==读取是否显示作品详情信息==

            var element = GlobalCache.LocalPluginConfig.Element(EnumHelper.GetDescription
                (LocalManagement.Enums.ConfigChildNodeName.ShowMinPreviewMaximage));
            // A missing or empty element defaults to showing details (true).
            if (string.IsNullOrEmpty(element?.Value)) { return true; }
            bool value;
            // bool.TryParse ignores case, so "true"/"false" written back by the XElement in
            // RecordIsShowResDetailInfo parse correctly. Any other text falls back to true.
            bool isBool = bool.TryParse(element.Value, out value);

            return isBool ? value : true;

            #endregion
        }

        /// <summary>
        /// 打开添加资源界面
        /// </summary>
        public void AddRes()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.AddRes);

            // Logs the action first and then opens the add-inspiration window through its static
            // Show.
            LocalManagement.ViewModels.MyAdd.Inspiration.AddInspirationViewModel.Show();
        }

        /// <summary>
        /// 刷新标题
        /// </summary>
        /// <param name="count"></param>
        /// <param name="isUpdateResTotal"></param>
        public void RefreshTitle(int count, bool isUpdateResTotal)
        {
            #region ==刷新标题==

            // Title parts are collected here and joined with "，" at the end, followed by the
            // count.
            List<string> titleList = new List<string>();
            {
                var classifyViewModel = this.Root.InsClassifyContent.InsClassifyViewModel;

                // 全部作品
                if (classifyViewModel.IsCheckAllInspiration)
                {
                    titleList.Add("句箱");

                    // 作品总数
                    if (isUpdateResTotal == true)
                    {
                        // The classify panel's total is updated only while the all-inspiration
                        // entry is checked and the caller asks for it.
                        this.Root.InsClassifyContent.InsClassifyViewModel.ResTotal = count;
                    }
                }

                // 根据分类查询
                var node = classifyViewModel.GetSelectNode();
                if (node != null)
                {
                    // A selected node's name is added even when the all-inspiration entry is also
                    // checked, so both parts can appear.
                    titleList.Add(node.Name);
                }

                #region ==搜索中==
                if (this.InsImageViewModel.ListSearchType == ListSearchType.SearchKeyword)
                {
                    // Keyword search and image search add mutually exclusive parts. Other
                    // ListSearchType values add nothing.
                    titleList.Add("搜索结果（" + this.InsImageViewModel.ListFilterInfo.Keyword + "）");
                }
                #endregion
                #region ==以图搜图==
                else if (this.InsImageViewModel.ListSearchType == ListSearchType.SearchImage)
                {
                    titleList.Add("以图搜图结果");
                }
                #endregion

            }
            // Example: all-inspiration checked, node "A" selected, keyword "k" and count 5 give
            // "句箱，A，搜索结果（k）（共有5项）". With no parts the title starts directly with "（共有5项）".
            this.Title = String.Format("{0}（共有{1}项）", String.Join("，", titleList), count);
            #endregion
        }

        /// <summary>
        /// 点击刷新按钮
        /// </summary>
        public void ClickRefreshButton()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.RefreshImageList);

            // false keeps the current filter values and only reapplies them through ResListFilter.
            this.RefreshImageList(false);
        }

        /// <summary>
        /// 点击广告图片
        /// </summary>
        public void ClickAdvertising()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Advertisement1);

            // Opens the stored AdvertisementContentLink, which SetAdvertisementContent set from
            // ad_link, with the OpenWithSignin mode.
            GlobalCache.OpenBrowserUrl(AdvertisementContentLink, OpenBrowserType.OpenWithSignin);
        }

        /// <summary>
        /// 关闭广告提示
        /// </summary>
        public void TurnOffAdvertising()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Advertisement2);

            // Hands null to the registered callback. Nothing happens if no callback is set.
            this.SetAdvertInfo?.Invoke(null);
        }

        /// <summary>
        /// 设置广告值
        /// </summary>
        /// <param name="advertInfo"></param>
        public void SetAdvertisementContent(AdvertInfo advertInfo)
        {
            // A null advertInfo clears both the content and the link.
            AdvertisementContent = advertInfo?.ad_content;
            this.AdvertisementContentLink = advertInfo == null ? null : advertInfo.ad_link;
        }

        /// <summary>
        /// 刷新图片列表
        /// </summary>
        /// <param name="isResetFilterValue">是否重置筛选属性值</param>
        public void RefreshImageList(bool isResetFilterValue = false, string keyword = null, string searchImage = null)
        {
            if (isResetFilterValue == true)
            {
                // The full reload passes keyword and searchImage along. Only this branch uses
                // them.
                InsImageViewModel.LoadViewData(true, keyword, searchImage);
                return;
            }
            // Without a reset, keyword and searchImage are ignored and the existing filter is
            // reapplied.
            InsImageViewModel.ResListFilter();
        }

        /// <summary>
        /// The cast requires the filter view model's View to be an InsImageFilterView. Any other
        /// view type throws InvalidCastException.
        /// </summary>
        public void FocusSearchTextBox()
        {
            ((Views.V2.Inspiration.InsImageListContent.InsImageFilterView)this.InsImageFilterViewModel.View).SearchTextBox.Focus();
        }

        /// <summary>
        /// 删除选择的资源
        /// </summary>
        public async void DeleteSelectedItems()
        {
            // The selected items are copied to an array before the right-menu view model deletes
            // them. The cast requires that view model to be an InsRightMenuViewModel.
            await ((RightMenu.InsRightMenuViewModel)this.InsImageViewModel.RightMenuViewModel).DeleteInspirations(this.InsImageViewModel.GetSelectedItems().ToArray());
        }

        public void CopyId()
        {
        }

        /// <summary>
        /// 上移分类
        /// </summary>
        public void MoveUpClassify()
        {
            // Only the classify view model is null-checked. With none, the command does nothing;
            // the same pattern repeats in the classify commands below.
            var classifyViewModel = this.Root.InsClassifyContent.InsClassifyViewModel;
            if (classifyViewModel == null)
            {
                return;
            }
            classifyViewModel.MoveUpClassify();
        }

        /// <summary>
        /// 下移分类
        /// </summary>
        public void MoveDownClassify()
        {
            // Same null-guarded forwarding as MoveUpClassify, here to move the selected classify
            // node down.
            var classifyViewModel = this.Root.InsClassifyContent.InsClassifyViewModel;
            if (classifyViewModel == null)
            {
                return;
            }
            classifyViewModel.MoveDownClassify();
        }

        /// <summary>
        /// 添加子分类
        /// </summary>
        public void AddLevelClassify()
        {
            // Forwards adding a child classify to the classify view model, doing nothing if it is
            // null.
            var classifyViewModel = this.Root.InsClassifyContent.InsClassifyViewModel;
            if (classifyViewModel == null)
            {
                return;
            }
            classifyViewModel.AddLevelClassify();
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        public void DeleteClassify()
        {
            // Forwards deletion to the classify view model. This class does no confirmation or
            // list refresh of its own.
            var classifyViewModel = this.Root.InsClassifyContent.InsClassifyViewModel;
            if (classifyViewModel == null)
            {
                return;
            }
            classifyViewModel.DeleteClassify();
        }

        /// <summary>
        /// 修改分类名称
        /// </summary>
        public void ModifyClassifyName()
        {
            // Forwards renaming to the classify view model, again silently skipped when it is
            // null.
            var classifyViewModel = this.Root.InsClassifyContent.InsClassifyViewModel;
            if (classifyViewModel == null)
            {
                return;
            }
            classifyViewModel.ModifyClassifyName();
        }
    }
}
