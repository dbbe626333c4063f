using Caliburn.Micro;
using KuWebHelper;
using SyviLix.Enums;
using SyviLix.Messages;
using PelneZa;
using PelneZa.Models.Api.User;
using System;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 优惠卷卡片
    /// </summary>
    public class CouponsCards : PropertyChangedBase, IChildCards
    {
        /// <summary>
        /// 控制是否显示
        /// </summary>
        public bool Display { get; set; } = true;

        /// <summary>
        /// 状态
        /// </summary>
        public CouponsState State { get; set; }

        /// <summary>
        /// 优惠卷ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 场景
        /// </summary>
        public CouponScenarios Scenarios { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime ExpirationDays { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public CouponUnit Unit { get; set; }

        /// <summary>
        /// 跳转Url
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 订单金额门槛
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 到期月份
        /// </summary>
        public int LastDay { get; set; }

        /// <summary>
        /// 发放时间
        /// </summary>
        public DateTime Release { get; set; }

        /// <summary>
        /// 不限场景
        /// </summary>
        public bool SortAnomaly { get; set; }

        /// <summary>
        /// 已使用
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 可用
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// 来源说明
        /// </summary>
        public string SourceDescription { get; set; }

        /// <summary>
        /// 有效期说明
        /// </summary>
        public string ValidityDescription { get; set; }

        /// <summary>
        /// 使用条件说明
        /// </summary>
        public string ScenarioDescription { get; set; }

        /// <summary>
        /// 使用优惠卷
        /// </summary>
        public async void Use()
        {
            // Decoders always take this branch and only get the button-list panel; the scenario
            // switch below never runs for them, even when Url is set.
            if(await GlobalInfo.UserInfo.IsCurrentDecoder())
            {
                //使用券
                SendMessage.PanelManager.SwitchPanel(new Panels() { type = OutPanelsType.ButtonList });
                return;
            }

            //非券商操作
            switch (Scenarios)
            {
                // AssetManage and Beautify both hand Url to the web runner unchanged; any other
                // scenario does nothing, so a coupon with an unlisted scenario is silently inert.
                case CouponScenarios.AssetManage://前往账单
                    SendMessage.Handler.HandleEvent(InvokeType.WebRun, Url);//前往资产页面
                    break;

                case CouponScenarios.Beautify://前往美化
                    SendMessage.Handler.HandleEvent(InvokeType.WebRun, Url);
                    break;
                default:
                    break;
            }
        }
    }
}
