/*
 * A conversion screen that moves an amount from one of two user balances into Balance. The
 * constructor copies YShow into ZD and JcBalance into TXD from the shared GlobalInfo.UserInfo.
 * ConversionSure checks ConvertNum against whichever of those SelectType picks, posts the request,
 * and on success adjusts the shared UserInfo before closing. Recharge closes the screen and then
 * asks GlobalInfo.Service to open another window.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using System;



namespace CloudRenderWindows.ViewModels
{
    public class RenderConversionViewModel : ScreenEx
    {
        /// <summary>
        /// The values are copied once, so ZD and TXD do not follow later changes to
        /// GlobalInfo.UserInfo.
        /// </summary>
        public RenderConversionViewModel() {
            ZD = GlobalInfo.UserInfo.YShow;
            ID = GlobalInfo.UserInfo.UserId;
            Name = GlobalInfo.UserInfo.RealName;
            TXD = GlobalInfo.UserInfo.JcBalance;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        public async void ConversionSure()
        {
            // A zero amount, or one above the chosen source's copied limit, is rejected before any
            // request; for example, "y" with ZD 100 and ConvertNum 150 shows the tip and returns.
            if (ConvertNum == 0
                || (SelectType.Equals("y") && ConvertNum > ZD)
                || (SelectType.Equals("b") && ConvertNum > TXD))
            {
                GlobalInfo.Tip.ShowCenterTip("请输入转化数量");
                return;
            }
            // "y" maps to ChangeType 2; every other SelectType, including "b", maps to 0 and later
            // debits JcBalance.
            int Conversion = SelectType.Equals("y") ? 2 : 0;
            var response = await GlobalInfo.Web.PostAsync<WebResult>(RalriLia.Shared.RenderUrl.renderConversion, new {
                ChangeType = Conversion,
                Conversion = ConvertNum,
                Dtype = 0,
                key = GlobalInfo.UserToken
            }, false);
            // A null response and a not-OK response are told apart: only the latter shows the
            // server's msg.
            if (response != null)
            {
                if (response.IsOk)
                {
                    // The shared UserInfo is debited and Balance credited only after the server
                    // reports success, keeping the client total in step.
                    if(Conversion == 2)
                    {
                       GlobalInfo.UserInfo.YShow -= ConvertNum;
                       GlobalInfo.UserInfo.Balance += ConvertNum;
                    }
                    else
                    {
                       GlobalInfo.UserInfo.JcBalance -= ConvertNum;
                       GlobalInfo.UserInfo.Balance += ConvertNum;
                    }
                    GlobalInfo.Tip.ShowCenterTip("转化成功");
                    await TryCloseAsync(null);
                }
                else
                {
                    GlobalInfo.Tip.ShowCenterTip(response.msg);
                }
            }
            else
            {
                GlobalInfo.Tip.ShowCenterTip("转化失败，请联系客户");
            }
        }

        public string Name
        {
            get { return _Name; }
            set { Set(ref _Name, value); }
        }
        public string ID
        {
            get { return _ID; }
            set { Set(ref _ID, value); }
        }
        public int TXD
        {
            get { return _TXD; }
            set { Set(ref _TXD, value); }
        }
        public int ZD
        {
            get { return _ZD; }
            set { Set(ref _ZD, value); }
        }
        public string SelectType
        {
            get { return _SelectType; }
            set { Set(ref _SelectType, value); }
        }
        public int ConvertNum
        {
            get { return _ConvertNum; }
            set { Set(ref _ConvertNum, value); }
        }

        public async void Recharge()
        {
            await TryCloseAsync(null);
            GlobalInfo.Service.Invoke("RenderNoticListWindowView", Tuple.Create(GlobalInfo.UserInfo.IsCoinOnly ? RechargeTypeEnum.Gold : RechargeTypeEnum.Common, RechargePageEnum.Normal));
        }

        private string _Name;
        private string _ID;
        private int _TXD;
        private int _ZD;
        private int _ConvertNum;
        /// <summary>
        /// Starts as "y", so a conversion checks against ZD until the view sets another type.
        /// </summary>
        private string _SelectType = "y";
    }
}
