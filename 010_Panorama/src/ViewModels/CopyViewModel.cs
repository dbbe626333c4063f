/*
 * Backs a dialog for naming a copy of the product whose ID is passed to the constructor. The
 * constructor sets defaults and works out Noble from the membership level of the current mode.
 * When the view loads, an API call fills Total and Count. Copy closes the dialog with a true
 * result, but only when Name is not empty. PurchasePermission hands off to an external recharge
 * flow.
 */
namespace Panorama.ViewModels
{
    using Caliburn.Micro;
    using PelneZa;
    using PelneZa.Enums;
    using Newtonsoft.Json;
    using Panorama.API;
    using System;

    /// <summary>
    /// CopyViewModel
    /// </summary>
    public class CopyViewModel : Screen
    {
        /// <summary>
        /// Set once at construction and sent as the only argument to the copy-count API.
        /// </summary>
        private readonly int _productID;
        private bool enterpriseMode;
        private bool noble;
        private string name;
        private int total;
        private int count;
        private bool copyToOwner;
        private bool copyToOther;
        private int? enterpriseID;

        /// <summary>
        /// 企业模式
        /// </summary>
        public bool EnterpriseMode
        {
            get => enterpriseMode;
            set => Set(ref enterpriseMode, value);
        }

        /// <summary>
        /// 高级模式
        /// </summary>
        public bool Noble
        {
            get => noble;
            set => Set(ref noble, value);
        }

        /// <summary>
        /// 副本名称
        /// </summary>
        public string Name
        {
            get => name;
            set => Set(ref name, value);
        }

        /// <summary>
        /// 总共副本数量
        /// </summary>
        public int Total
        {
            get => total;
            set => Set(ref total, value);
        }

        /// <summary>
        /// 已制作副本数量
        /// </summary>
        public int Count
        {
            get => count;
            set => Set(ref count, value);
        }

        /// <summary>
        /// 同步到原作者
        /// </summary>
        public bool CopyToOwner
        {
            get => copyToOwner;
            set => Set(ref copyToOwner, value);
        }

        /// <summary>
        /// 其他性质
        /// </summary>
        public bool CopyToOther
        {
            get => copyToOther;
            set => Set(ref copyToOther, value);
        }

        /// <summary>
        /// EnterpriseID
        /// </summary>
        public int? EnterpriseID
        {
            get => enterpriseID;
            set => Set(ref enterpriseID, value);
        }

        /// <summary>
        /// CopyViewModel
        /// </summary>
        /// <param name="id"></param>
        public CopyViewModel(int id)
        {
            _productID = id;
            EnterpriseMode = GlobalInfo.IsEnterprise;
            Name = string.Empty;
            CopyToOwner = true;
            // && binds tighter than ||, so each mode checks only its own membership record. In
            // Personal mode a type of "2" makes Noble true and "1" makes it false. int.Parse
            // throws if the stored type is not a numeric string.
            Noble = GlobalInfo.SoftwareMode == SoftwareMode.Personal && int.Parse(LiuYunKu.UserInfo.Membership.MemberShipType) >= 2
                || GlobalInfo.SoftwareMode == SoftwareMode.Enterprise && int.Parse(LiuYunKu.EnterpriseInfo.Membership.MemberShipType) >= 2;
        }

        /// <summary>
        ///  OnViewLoaded
        /// </summary>
        /// <param name="view"></param>
        protected override async void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            var client = Implements.GetAPI();
            // When the response is null or its status is not 1, Total and Count keep their
            // previous values, which are 0 unless set elsewhere.
            var wrs = await client.CopyCount(_productID);

            if (wrs != null)
            {
                if (wrs.status == 1)
                {
                    // The payload is re-read as JSON with integer fields total and surplus, and it
                    // is surplus that goes into Count.
                    var copies = JsonConvert.DeserializeAnonymousType(wrs.data.ToString(), new { total = 0, surplus = 0 });
                    Total = copies.total;
                    Count = copies.surplus;
                }
            }
        }

        /// <summary>
        /// Copy
        /// </summary>
        public void Copy()
        {
            // Only Name is checked; the flags and counts are not. A null or empty name shows a
            // centered tip and keeps the dialog open.
            if (string.IsNullOrEmpty(Name))
            {
                GlobalInfo.Tip.ShowCenterTip($"{LiuYunKu.Language["副本名称不能为空"]}");
                return;
            }

            TryCloseAsync(true);
        }

        /// <summary>
        /// PurchasePermission
        /// </summary>
        public void PurchasePermission()
        {
            // The recharge target follows the software mode: Personal recharges the user account,
            // and any other mode recharges the enterprise, both on the Noble page.
            var membership = new Tuple<RechargeTypeEnum, RechargePageEnum>(GlobalInfo.SoftwareMode == SoftwareMode.Personal ? RechargeTypeEnum.User : RechargeTypeEnum.Enterprise, RechargePageEnum.Noble);
            LiuYunKu.ExternalProcessing(ExecuteType.Recharge, $"{LiuYunKu.Language["账户会员升级"]}", membership);
        }
    }
}
