/*
 * Drives the purchase window for a MaxScript tool. The constructor fixes the price for the
 * signed-in account, lists the tool's payment options and finds the lowest instalment price.
 * Determine posts the purchase for the chosen option and shows any returned message before
 * closing. The static Show is the entry point: an unbought tool opens this window, a bought one
 * requests the download endpoint and then opens the run window.
 */
#region using

using KuWebHelper;
using SyviLix.Models.MaxScriptTool;
using PelneZa;
using PelneZa.Enums;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MessageBoxEx = System.Windows.MessageBox;

#endregion using

namespace SyviLix.ViewModels.MaxScriptTool
{
    public class BuyScriptViewModel : PelneZa.ScreenEx
    {
        #region 构造函数

        public BuyScriptViewModel(MaxScriptToolMsg toolInfo)
        {
            // A supreme-VIP account (the signed-in user's is_super_vip) counts as a member; members
            // are charged the member price and see it as the cheapest option.
            IsVip = GlobalInfo.SigninData?.is_super_vip == 1;  
            // Members pay NozzlePrice and everyone else pays Price; this is also the figure quoted
            // in Notice.
            Price = IsVip? toolInfo.NozzlePrice: toolInfo.Price;
            NoblePrice = toolInfo.NozzlePrice;
            PriceApiPath = "MaxscriptsToolApi/BuildPriceApi";
            BuyApiPath = "MaxscriptsToolApi/BuildAllPriceApi";
            PayTypeItems = new ObservableCollection<MaxScriptPayTypeApiInfo>();
            CheapPrice = IsVip ? NoblePrice : Price;
            // CheapPrice keeps the lowest instalment price below its current value; for a
            // non-member it starts at the full price.
            foreach (MaxScriptPayTypeApiInfo item in toolInfo.PayTypeApiMsg)
            {
                PayTypeItems.Add(item);
                // Only instalment items compete for CheapPrice, while full-payment items are just
                // listed. For example, a non-member with Price 100 and instalment items at 80 and
                // 90 ends with CheapPrice 80.
                if (item.IsStaging)
                {
                    if (item.StagingPrice >= CheapPrice) continue;
                    CheapPrice = item.StagingPrice;
                }
            }
           
            ScriptName = toolInfo.MaxscriptName;
            Notice = $"您的脚本《{toolInfo.MaxscriptName}》授权费用是{Price}元";
            ToolInfo = toolInfo;
            
        }

        #endregion 构造函数

        #region 页面绑定

        public MaxScriptToolMsg ToolInfo { get; }
        public int ScriptId { get; set; }
        public string PriceApiPath { get; set; }

        public string BuyApiPath { get; set; }

        public string ScriptName { get; set; }

        public int Price { get; set; }
        public int NoblePrice { get; set; }
        public int CheapPrice { get; set; }

        public ObservableCollection<MaxScriptPayTypeApiInfo> PayTypeItems { get; set; }

        public MaxScriptPayTypeApiInfo SelPayTypeItem { get; set; } 

        public string Notice { get; set; }

        public bool IsCanBuy { get; set; } = true;

        /// <summary>
        /// The constructor always overwrites this default of true from the sign-in data.
        /// </summary>
        public bool IsVip { get; set; } = true;

        #endregion 页面绑定

        #region 方法

        public override void LoadData()
        {
            base.LoadData();
          
        }

        public override async void Determine()
        {
            // With no selected option, the request is sent with is_staging false.
            WebResult result = await GotoBuyPay(SelPayTypeItem);
            // A non-null Msg means the server returned a message to show; base.Determine runs
            // afterwards either way.
            if (result.Msg != null) MessageBoxEx.Show(result.MsgTxt); 
            base.Determine();
        }

        //开通会员
        public void BuyNoble()
        {
            GlobalInfo.Service.Invoke("ShowRecharge", Tuple.Create(RechargeTypeEnum.Noble, RechargePageEnum.Noble));
        }

        public void GotoRecharge()
        {
            GlobalInfo.Service.Invoke("ShowRecharge", Tuple.Create(RechargeTypeEnum.Common, RechargePageEnum.Normal));
        }

        /// <summary>
        /// 以所选付款方式购买脚本
        /// </summary>
        private Task<WebResult> GotoBuyPay(MaxScriptPayTypeApiInfo payType) => GotoETaskCrden(BuyApiPath, new { id = ToolInfo.Id, is_staging = payType?.IsStaging ?? false });

        #endregion 方法

        #region 静态函数     

        public static async void Show(MaxScriptToolMsg toolInfo)
        {
            if (!toolInfo.IsBuy)
            {
                // The window is not awaited, and no request is made before purchase.
                _ = GlobalInfo.WindowManager.ShowWindowAsync(new BuyScriptViewModel( toolInfo));
                return;
            }
            // A new ScreenEx is created only to reach its GotoETaskCrden request helper.
            WebResult result = await new ScreenEx().GotoETaskCrden("MaxscriptsToolApi/DownloadBuildProgram", new { id = toolInfo.Id });
            if (result.Msg != null)
            {
                MessageBoxEx.Show(result.MsgTxt);
                // Any message stops here, so the run window opens only when the download request
                // returns none.
                return;
            }
            MaxScriptRunViewModel view = new MaxScriptRunViewModel(toolInfo);
            _ = GlobalInfo.WindowManager.ShowWindowAsync(view);
        }

        #endregion 静态函数
    }
}
