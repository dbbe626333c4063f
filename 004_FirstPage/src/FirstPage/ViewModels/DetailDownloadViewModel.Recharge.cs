/*
 * Part of a Caliburn.Micro screen for downloading a resource, holding bindable pay, price, VIP and
 * resource-detail strings. Recharge and RechargeVip build a recharge type and page pair, picked by
 * AppUtil.IsAppNewInfoView. They send it as the RechargeTabSwitch event through the IMgService
 * resolved from IoC. ExecuteSelectedFile and MenuItem_Click first check that the folder for LLID
 * exists under AppFileBasePath, and only then run SelFileItem's path locally.
 */
using Caliburn.Micro;
using FirstPage.Model;
using MImageWaterfallView;
using System;
using System.IO;
using static FirstPage.Model.AppUtil;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Screen
    {
        /// <summary>
        /// Backing fields for the properties below. Each setter goes through Set, which stores the
        /// value and raises a change notification only when it differs.
        /// </summary>
        private bool blnShowPay;
        private string price1;
        private string price2;
        private string strRenderInfo;
        private string resName;
        private string resDetailInfo;
        private string strVipInfo;
        private string strDownloadPrice;
        private PelneZa.Models.DownloadPayType currentPayType;
        private bool isUnDownload;


        /// <summary>
        /// 是否显示支付金币按钮
        /// </summary>
        public bool BlnShowPay
        {
            get { return blnShowPay; }
            set { Set(ref blnShowPay, value); }
        }


        /// <summary>
        /// 第一次支付的金币
        /// </summary>
        public string Price1
        {
            get { return price1; }
            set { Set(ref price1, value); }
        }


        /// <summary>
        /// 第二次支付的金币
        /// </summary>
        public string Price2
        {
            get { return price2; }
            set { Set(ref price2, value); }
        }


        public string StrRenderInfo
        {
            get { return strRenderInfo; }
            set { Set(ref strRenderInfo, value); }
        }


        /// <summary>
        /// 资源名称
        /// </summary>
        public string ResName
        {
            get { return resName; }
            set { Set(ref resName, value); }
        }

        /// <summary>
        /// 资源的详细信息
        /// </summary>
        public string ResDetailInfo
        {
            get { return resDetailInfo; }
            set { Set(ref resDetailInfo, value); }
        }

        /// <summary>
        /// 当前VIP信息
        /// </summary>
        public string StrVipInfo
        {
            get { return strVipInfo; }
            set { Set(ref strVipInfo, value); }
        }


        public string StrDownloadPrice
        {
            get { return strDownloadPrice; }
            set { Set(ref strDownloadPrice, value); }
        }

        public PelneZa.Models.DownloadPayType CurrentPayType
        {
            get { return currentPayType; }
            set { Set(ref currentPayType, value); }
        }


        public bool IsUnDownload
        {
            get { return isUnDownload; }
            set { Set(ref isUnDownload, value); }
        }

        /// <summary>
        /// Gold on the Buy page is the default. IsAppNewInfoView swaps only the type to Shell and
        /// keeps the Buy page.
        /// </summary>
        public void Recharge()
        {
            Tuple<PelneZa.Enums.RechargeTypeEnum, PelneZa.Enums.RechargePageEnum> rechargeType;

            rechargeType = new Tuple<PelneZa.Enums.RechargeTypeEnum, PelneZa.Enums.RechargePageEnum>(
                PelneZa.Enums.RechargeTypeEnum.Gold, PelneZa.Enums.RechargePageEnum.Buy);
            if (AppUtil.IsAppNewInfoView)
                rechargeType = new Tuple<PelneZa.Enums.RechargeTypeEnum, PelneZa.Enums.RechargePageEnum>(
                    PelneZa.Enums.RechargeTypeEnum.Shell, PelneZa.Enums.RechargePageEnum.Buy);


            // The event name is passed as a string, with the enum tuple as its payload.
            IoC.Get<PelneZa.IMgService>().Invoke(
                Model.AppEvent.RechargeTabSwitch.ToString(), rechargeType);
        }

        public void RechargeVip()
        {
            Tuple<PelneZa.Enums.RechargeTypeEnum, PelneZa.Enums.RechargePageEnum> rechargeType;
            PelneZa.Enums.RechargeTypeEnum vipType;
            PelneZa.Enums.RechargePageEnum backPageType;

            // Both choices read the same flag, so the pair is either ShellVip with Sub, or Vip
            // with Vip.
            if (AppUtil.IsAppNewInfoView)
                vipType = PelneZa.Enums.RechargeTypeEnum.ShellVip;
            else
                vipType = PelneZa.Enums.RechargeTypeEnum.Vip;

            if (AppUtil.IsAppNewInfoView)
                backPageType = PelneZa.Enums.RechargePageEnum.Sub;
            else
                backPageType = PelneZa.Enums.RechargePageEnum.Vip;

            rechargeType = new Tuple<PelneZa.Enums.RechargeTypeEnum, PelneZa.Enums.RechargePageEnum>(
                      vipType, backPageType);

            IoC.Get<PelneZa.IMgService>().Invoke(
                Model.AppEvent.RechargeTabSwitch.ToString(), rechargeType);

        }



        /// <summary>
        /// Predicate that is true when the record's LLID equals this screen's LLID; a null record
        /// throws.
        /// </summary>
        private bool Cal(PelneZa.Models.DataBase.LLRes a)
        {

            return a.LLID == LLID;
        }


        private void ExecuteSelectedFile()
        {
            string folderName;

            // The formatted LLID is joined to AppFileBasePath with no separator added, so the base
            // path must already end with one.
            folderName = LLID.WithComma();
            if (Directory.Exists(AppFileBasePath + folderName) == false)
            {
                // When the folder is missing, the method reports OpenFail with code 8636 and empty
                // extra text. It returns before SelFileItem is touched.
                AppCraeteException.Instance.HintOrCreate(ErrMessageEnum.OpenFail, 8636, string.Empty);
                return;
            }

            // The path goes through GetPath before it runs, unlike MenuItem_Click, which runs
            // SelFileItem.Path directly.
            SelFileItem.Path.GetPath().ExecuteLocal();

            return;
        }

        private void MenuItem_Click()
        {
            string folderName;

            folderName = LLID.WithComma();
            // Same folder check and failure report as ExecuteSelectedFile.
            if (Directory.Exists(AppFileBasePath + folderName) == false)
            {
                AppCraeteException.Instance.HintOrCreate(ErrMessageEnum.OpenFail, 8636, string.Empty);
                return;
            }

            SelFileItem.Path.ExecuteLocal();
        }

    }


}
