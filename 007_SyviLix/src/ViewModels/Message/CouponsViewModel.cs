/*
 * Loads one page of the signed-in user's coupons from the community API and turns each raw coupon
 * record into a card for the bound list. The page requested is derived from how many cards are
 * already held. Display fields such as price, validity text, scenario text and source text are
 * computed per coupon by two local helpers. The busy flag is raised before the request and cleared
 * after it, whether or not the request reported an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using PelneZa;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// Lists the user's coupons for the state in CurrentState: when the view loads, Coupons starts
    /// empty and the first fetched page is appended to it.
    /// </summary>
    public partial class CouponsViewModel : Screen
    {
        bool indeterminate;
        private CouponsListState currentState;
        private IObservableCollection<ContentModel.CouponsCards> coupons;

        public bool Indeterminate
        {
            get => indeterminate;
            set => indeterminate = value;
        }
        public CouponsListState CurrentState
        {
            get => currentState;
            set => currentState = value;
        }
        public IObservableCollection<ContentModel.CouponsCards> Coupons
        {
            get => coupons;
            set => coupons = value;
        }
        public CouponsViewModel()
        {
            
        }
        /// <summary>
        /// Each view load replaces the collection with an empty one, so paging restarts from page 0
        /// rather than continuing from earlier cards.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            Coupons = new BindableCollection<ContentModel.CouponsCards>();
            Indeterminate = true;
            GetCoupons();
        }

        /// <summary>
        /// 获取优惠券列表
        /// </summary>
        private async void GetCoupons()
        {
            // The cookie container is built for the community host, with the scheme taken from
            // DomainName.Http, so the request carries that site's session.
            var cookies = CookiesConfigure.GetCookiesContainer(new Uri($"{DomainName.Http}://bbs.community.example"));

            // The page index is the held count divided by ten in integer arithmetic: 0 cards gives
            // page 0 and 25 cards gives page 2. The state enum is sent as its integer value in the
            // path.
            var data = await WebHelper.GetAsync<WebResult<PelneZa.PageData<PelneZa.Models.Api.User.CouponData>>>($"/api/v1/user/coupons/{(int)CurrentState}?page={Coupons.Count / 10}", cancelCheck: false, cookies: cookies);
            // On an error result nothing is added and the collection keeps its earlier cards.
            if (data.hasErr == false)
            {
                // LastDay reads the deadline month as two digits and drops the leading zero with
                // the regex, so "03" becomes 3 and "11" stays 11. Price is GetDouble cut to an
                // int. SortAnomaly is true when any scenario carries the "不限/全部" name.
                Coupons.AddRange(data.msg.walletPagination.list.Select(v => new ContentModel.CouponsCards()
                {
                    Amount = v.amount,
                    Description = "暂无优惠券说明",
                    Id = v.id,
                    LastDay = int.Parse((Regex.Match(v.deadline.ToString("MM"), "[1-9][0-9]*").Value)),
                    Price = (int)(GetDouble(v)),
                    Release = v.createAt,
                    SortAnomaly = v.scenariosList.Any(a => a.name == "不限/全部"),
                    IsSelected = v.status is PelneZa.Models.Api.User.CouponsState.已使用,
                    SourceDescription = GetSourceDescription(v.source, v),
                    ValidityDescription = $"{v.deadline.Year} {v.deadline.Month}.{v.deadline.Day} {v.statusDescription}",
                    ScenarioDescription = $"订单金额到 {Math.Truncate(v.amount)} 元 {(v.kind is 1 ? "减" : "折")}{GetDouble(v)}{(v.kind is 1 ? "元" : "折")}",
                    Valid = v.status is PelneZa.Models.Api.User.CouponsState.正常使用,

                }));

                // For sign-in rewards the coupon amount is used. Otherwise kind 1 uses value as
                // is, and any other kind uses value divided by ten, so a value of 90 gives 9.
                double GetDouble(PelneZa.Models.Api.User.CouponData v)
                {
                    if (v.source is PelneZa.Models.Api.User.CouponSource.签到奖励)
                        return v.amount;
                    else
                        return v.kind is 1 ? v.value : (v.value / 10);
                }
                // Sign-in rewards show their reason, and membership coupons show molds followed by
                // "优惠券". Every other source gets a fixed fallback sentence.
                string GetSourceDescription(PelneZa.Models.Api.User.CouponSource couponSource, PelneZa.Models.Api.User.CouponData v) => couponSource switch
                {
                    PelneZa.Models.Api.User.CouponSource.签到奖励 => $"{v.reason}",
                    PelneZa.Models.Api.User.CouponSource.membership => $"{v.molds}优惠券",
                    _ => $"非常抱歉! 无扩展描述",
                };
            }
            Indeterminate = false;
        }
    }
}
