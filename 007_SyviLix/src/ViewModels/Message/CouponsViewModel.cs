using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using PelneZa;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// Lists the user's coupons for the state in CurrentState, adding the fetched list to Coupons
    /// when the view loads.
    /// </summary>
    public class CouponsViewModel : Screen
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
            // The state is sent as its integer value to the user API's coupon list.
            var data = await LykApi.GetUserApi().CouponsList((int)CurrentState);
            if (data.Succeeded)
            {
                // The cards are only added when the request succeeds; on error nothing is added,
                // but Indeterminate is still cleared below.
                Coupons.AddRange(data.Data.list.Select(v => new ContentModel.CouponsCards()
                {
                    State = v.coupon_status,
                    Id = v.coupon_id,
                    Scenarios = v.use_type,
                    Title = v.coupon_title,
                    Content = v.coupon_info,
                    ExpirationDays = DateTimeOffset.FromUnixTimeSeconds(v.coupon_end_time).LocalDateTime,
                    Price = v.coupon_price,
                    Unit = v.unit_type,
                    Url = v.link_url,
                }));
            }
            // Runs whether or not the request failed, so the busy state always ends.
            Indeterminate = false;
        }
    }
}
