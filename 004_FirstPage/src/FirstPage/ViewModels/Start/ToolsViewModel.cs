/*
 * Backs the tools page: when its view loads it fetches marketing blocks and shortcut tools from
 * the API, merges them into one bound list and reports each item's display position. A click on an
 * item checks login and the client version, then routes by the item's link to an activity
 * campaign, a recharge page or a browser, and reports the click with the same position numbering.
 * The click handler casts Parent to MainViewModel, so Handle must have set it first.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static PelneZa.CoreUtil;

namespace FirstPage.ViewModels.Start
{
    public class ToolsViewModel : Screen
    {
        /// <summary>
        /// Mixed list bound by the view: all MarketingBlock entries first, then all ToolboxItem
        /// entries, so an item's index is its position minus one.
        /// </summary>
        private ObservableCollection<object> marketingBlockCollections;

        /// <summary>
        /// One entry per item of the bound list, rebuilt in the same order on each load and read by
        /// index in MarketingItemClick; each is filled with an empty string.
        /// </summary>
        private List<string> clickEventNames;

        public ObservableCollection<object> MarketingBlockCollections
        {
            get => marketingBlockCollections;
            set => Set(ref marketingBlockCollections, value);
        }

        /// <summary>
        /// Gates the position reports in LoadMarketingBlocks: set true on each view load and
        /// cleared once the reports have been sent.
        /// </summary>
        private bool isFirstLoad = true;

        /// <summary>
        /// 视图加载完成后会调用这个方法
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Resetting before the load makes the incoming data report its positions again.
            isFirstLoad = true;

            LoadMarketingBlocks();
        }

        /// <summary>
        /// 加载营销区块
        /// </summary>
        private async void LoadMarketingBlocks()
        {
            //获取营销区块数据
            var webResult = await ApiClient.Instance.GetToolsMarketingAsync();

            // No answer, a failed status and missing data leave the current collection untouched.
            if (webResult?.status != 1)
                return;

            if (webResult.data == null)
                return;

            // The payload text is parsed into two typed lists shaped by the anonymous template,
            // one per JSON key.
            var data = JsonHelper.JsonToAnonymousType(webResult.data.ToString(), new
            {
                marketing_area = new List<MarketingBlock>(),
                shortcut_tool = new List<ToolboxItem>()
            });

            // Replacing the list and reporting run on the UI thread because the collection bound
            // to the view is swapped here.
            OnUIThread(() =>
            {
                // A new collection is assigned rather than the old one cleared, so Set raises the
                // change notice and the view rebinds.
                MarketingBlockCollections = new ObservableCollection<object>(data.marketing_area);
                MarketingBlockCollections.AddRange(data.shortcut_tool);
                // Kept index-aligned with the collection so that a click at index m finds its own
                // entry.
                clickEventNames = MarketingBlockCollections.Select(_ => string.Empty).ToList();

                if (!isFirstLoad)
                    return;

                // Positions are 1-based across both kinds: with 3 blocks and 2 tools, the tools
                // report positions 4 and 5.
                for (int i = 0; i < MarketingBlockCollections.Count; i++)
                {
                    var marketing = MarketingBlockCollections[i] as MarketingBlock;
                    if (marketing != null)
                    {
                        // block_type 1 marks a marketing block; user_id falls back to "0" without
                        // a signed-in user, and seller_id is 0 outside retail mode.
                        StatService.Report(24, JsonHelper.JsonSerializer(new
                        {
                            block_id = marketing.id,
                            position = i + 1,
                            title = marketing.title,
                            block_type = 1,
                            user_id = GlobalInfo.UserInfo == null ? "0" : GlobalInfo.UserInfo.UserId,
                            seller_id = GlobalInfo.SoftwareMode == SoftwareMode.Retail ? RetailUtils.Seller.id : 0
                        }));
                    }

                    var shortcut = MarketingBlockCollections[i] as ToolboxItem;
                    if (shortcut != null)
                    {
                        // Same record with block_type 2 for a shortcut tool.
                        StatService.Report(24, JsonHelper.JsonSerializer(new
                        {
                            block_id = shortcut.id,
                            position = i + 1,
                            title = shortcut.title,
                            block_type = 2,
                            user_id = GlobalInfo.UserInfo == null ? "0" : GlobalInfo.UserInfo.UserId,
                            seller_id = GlobalInfo.SoftwareMode == SoftwareMode.Retail ? RetailUtils.Seller.id : 0
                        }));
                    }
                }

                isFirstLoad = false;
            });
        }

        /// <summary>
        /// 主营销区块点击
        /// </summary>
        public async void MarketingItemClick(object o, MouseButtonEventArgs e, int m)
        {
            // Marked handled first so the mouse event stops here even when the login or version
            // check ends the method.
            e.Handled = true;

            if (!await AppPublic.UserService.CheckLoginAsync())
            {
                AppPublic.UserService.ShowTips("申请登录", null);
                return;
            }

            string url = string.Empty;
            int minVersion = 0;
            int blockType = 0;
            int blockId = 0;
            string title = string.Empty;

            // An item of neither kind leaves url empty and blockType 0, so nothing opens but the
            // click is still reported.
            var marketing = o as MarketingBlock;
            if (marketing != null)
            {
                url = marketing.src;
                minVersion = marketing.min_version;
                blockType = 1;
                blockId = marketing.id;
                title = marketing.title;
            }

            var shortcut = o as ToolboxItem;
            if (shortcut != null)
            {
                url = shortcut.path;
                minVersion = shortcut.min_version;
                blockType = 2;
                blockId = shortcut.id;
                title = shortcut.title;
            }

            // Items whose min_version exceeds the host's VersionId are refused with a tip; with
            // min_version 0, any VersionId of 0 or more passes.
            if (((MainViewModel)Parent).VersionId < minVersion)
            {
                AppPublic.UserService.ShowTips("当前版本不支持该功能", null);
                return;
            }

            if (!string.IsNullOrEmpty(url) && !string.IsNullOrWhiteSpace(url))
            {
                //活动
                if (url.StartsWith("cl://activity/details?cls=lw_web"))
                {
                    // The text after the first '|' is JSON, so an activity link without '|' throws
                    // here; a suffix {"activity_id":7} requests activity 7.
                    var activityData = JsonHelper.JsonToAnonymousType(url.Split('|')[1], new { activity_id = -1 });

                    var response =
                        await ApiClient.Instance.GetActivityAsync(activityData.activity_id);

                    // Null data or a status other than 1 ends the click without running the
                    // campaign or reporting it.
                    if (response.data == null)
                        return;

                    if (response.status != 1)
                        return;

                    IoC.Get<IMarketingService>().DoCampaign(response.data, "工具箱");
                }
                //充值
                else if (url.StartsWith("cl://recharge/"))
                {
                    // Same '|' layout: a suffix {"type":1,"page":2} becomes the enum pair (1, 2)
                    // passed to the GoToRecharge service.
                    var tempRechargeItem = JsonHelper.JsonToAnonymousType(url.Split('|')[1], new
                    {
                        type = 0,
                        page = 0
                    });

                    var actionType = new Tuple<RechargeTypeEnum, RechargePageEnum>((RechargeTypeEnum)tempRechargeItem.type, (RechargePageEnum)tempRechargeItem.page);

                    GlobalInfo.Service.Invoke("GoToRecharge", actionType);
                }
                //URL
                else if (GlobalInfo.UserInfo == null)
                {
                    // Users without user info get a plain browser open; signed-in users go through
                    // OpenWithSignin.
                    IoC.Get<IBrowserService>().Open(url, null);
                }
                else
                {
                    IoC.Get<IBrowserService>().OpenWithSignin(url, null);
                }
            }

            // m indexes clickEventNames, so it must be the item's index in
            // MarketingBlockCollections; empty names skip OnEvent.
            var eventName = clickEventNames[m];
            if (!string.IsNullOrEmpty(eventName))
                StatService.OnEvent(eventName);

            // The click record under code 25 carries the same fields as the load record under code
            // 24, with position m + 1.
            StatService.Report(25, JsonHelper.JsonSerializer(new
            {
                block_id = blockId,
                position = m + 1,
                title = title,
                block_type = blockType,
                user_id = GlobalInfo.UserInfo == null ? "0" : GlobalInfo.UserInfo.UserId,
                seller_id = GlobalInfo.SoftwareMode == SoftwareMode.Retail ? RetailUtils.Seller.id : 0
            }));
        }

        /// <summary>
        /// The home page hands itself on as this part's parent.
        /// </summary>
        public void Handle(MainViewModel main)
        {
            // Must run before any click, since MarketingItemClick casts Parent to MainViewModel.
            Parent = main;
        }

        /// <summary>
        /// Passes AppType.Tools to the host's AddSpreadUserNewRecharge service for a signed-in
        /// user; anyone else gets the login tip.
        /// </summary>
        public async void ToolsPages()
        {
            if (await AppPublic.UserService.CheckLoginAsync())
            {
                // Only a client that hosts this service answers the button.
                if (GlobalInfo.Service.IsExist("AddSpreadUserNewRecharge"))
                    GlobalInfo.Service.Invoke("AddSpreadUserNewRecharge", new object[] { AppType.Tools });
            }
            else
                AppPublic.UserService.ShowTips("申请登录", null);
        }
    }
}
