/*
 * View model for the dialog that downloads cloud resources. The static Show keeps only the cloud
 * items, caps them at 50 and opens the dialog. LoadData fills in the name, size, price, notice and
 * pay-type list from the server. Choosing a pay type sets the recharge tip and, for pay type 5, a
 * QR code page whose script object calls QrCodeDownloadRes. Both that callback and the confirm
 * path in the other parts end in the shared DownloadLocalRes.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd.Cloud
{
    public partial class DownloadLocalResViewModel : ScreenEx
    {

        /// <summary>
        /// Set once in the constructor and read by every part of the class.
        /// </summary>
        readonly ThingInfo[] thingInfos;
        string resName;
        string fileSize;
        string fileSizeDescription;
        string price;
        string priceDescription;
        ObservableCollection<LocalResPayTypeApiInfo> payTypeItems;
        LocalResPayTypeApiInfo selSelPayTypeItem;
        string notice;
        bool isShowRechargeTip;
        string qrCodeUrl;
        object qrCodeScript;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="thingInfos"></param>
        public DownloadLocalResViewModel(params ThingInfo[] thingInfos)
        {
            DisplayName = "下载资源警告";
            // The collection is created here so that LoadData can append to it.
            PayTypeItems = new ObservableCollection<LocalResPayTypeApiInfo>();
            this.thingInfos = thingInfos;
        }

        /// <summary>
        /// 下载的作品
        /// </summary>
        ThingInfo[] ThingInfos => thingInfos;

        /// <summary>
        /// 下载的名字
        /// </summary>
        public string ResName
        {
            get => resName;
            set => Set(ref resName, value);
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        public string FileSize
        {
            get => fileSize;
            set => Set(ref fileSize, value);
        }

        /// <summary>
        /// 文件大小描述
        /// </summary>
        public string FileSizeDescription
        {
            get => fileSizeDescription;
            set => Set(ref fileSizeDescription, value);
        }

        /// <summary>
        /// 价格
        /// </summary>
        public string Price
        {
            get => price;
            set => Set(ref price, value);
        }

        /// <summary>
        /// 价格描述
        /// </summary>
        public string PriceDescription
        {
            get => priceDescription;
            set => Set(ref priceDescription, value);
        }


        /// <summary>
        /// 支付方式
        /// </summary>
        public ObservableCollection<LocalResPayTypeApiInfo> PayTypeItems
        {
            get => payTypeItems;
            set => Set(ref payTypeItems, value);
        }

        /// <summary>
        /// 选中的支付类型
        /// </summary>
        public LocalResPayTypeApiInfo SelPayTypeItem
        {
            get => selSelPayTypeItem;
            set
            {

                // The new value is stored first, so the checks below and InitQrCode read the
                // current selection.
                Set(ref selSelPayTypeItem, value);
                // Clearing the selection hides the recharge tip and the QR code.
                if (selSelPayTypeItem == null)
                {
                    IsShowRechargeTip = false;
                    QrCodeScript = null;
                    QrCodeUrl = null;
                    return;
                }
                // Pay types 4 and 5 never show the recharge tip. Any other type shows it when
                // can_pay is 0.
                if (selSelPayTypeItem.pay_type == 4 || selSelPayTypeItem.pay_type == 5)
                {
                    IsShowRechargeTip = false;
                }
                else
                {
                    IsShowRechargeTip = selSelPayTypeItem.can_pay == 0;
                }
                InitQrCode();
            }
        }

        /// <summary>
        /// 提示
        /// </summary>
        public string Notice
        {
            get => notice;
            set => Set(ref notice, value);
        }


        /// <summary>
        /// 是否显示充值提示
        /// </summary>
        public bool IsShowRechargeTip
        {
            get => isShowRechargeTip;
            set => Set(ref isShowRechargeTip, value);
        }

        /// <summary>
        /// 二维码的地址
        /// </summary>
        public string QrCodeUrl
        {
            get => qrCodeUrl;
            set => Set(ref qrCodeUrl, value);
        }

        /// <summary>
        /// 二维码的脚本
        /// </summary>
        public object QrCodeScript
        {
            get => qrCodeScript;
            set => Set(ref qrCodeScript, value);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override async void LoadData()
        {
            // With no logged-in user, nothing is loaded and no message is shown.
            if (GlobalCache.UserInfo == null)
            {
                return;
            }
            if (!ThingInfos.Any())
            {
                ShowMessage("没有可下载的资源");
                return;
            }
            string ids = string.Join(",", ThingInfos.Select(t => t.ResApiInfo.ll_id.ToString()));
            LocalResDownDetailApiInfo info = await MyAddApi.GetMyAddApi().GetLocalResDownInfoAsync(ids);
            if (info == null)
            {
                ShowMessage("获取下载信息失败");
                return;
            }
            ResName = info.title;
            FileSize = CoreUtil.GetFileSizeString(info.file_size);
            FileSizeDescription = info.file_size_text;
            Price = info.pay_total.ToString();
            PriceDescription = info.pay_total_text;
            Notice = info.notice;
            // Selecting the first item runs the SelPayTypeItem setter, which sets the tip and QR
            // code. An empty list selects null, which clears them.
            PayTypeItems.AddRange(info.pay_type_list);
            SelPayTypeItem = PayTypeItems.FirstOrDefault();
        }

        /// <summary>
        /// 初始化二维码
        /// </summary>
        public void InitQrCode()
        {

            // 隐藏二维码
            QrCodeScript = null;
            QrCodeUrl = null;
            // Only pay type 5 shows a QR code. The page is cleared above for every other type.
            if (SelPayTypeItem.pay_type != 5)
            {
                return;
            }

            // The QR page carries only one id, so several items get a message instead.
            if (ThingInfos.Count() > 1)
            {
                ShowMessage("多个资源暂不支持扫码下载");
                return;
            }

            // 第一个资源
            var payTotal = ThingInfos.First().ResApiInfo.ll_id;
            // The script object receives this view model so the page can call back into
            // QrCodeDownloadRes.
            QrCodeScript = new QrCodeDownloadScript(this);// 赋值js脚本处理
            // For example, ll_id 12 yields "{Main}/#/qrCodeDownload?type=1&id=12&un=" followed by
            // the current user name.
            QrCodeUrl = string.Format("{0}/#/qrCodeDownload?type=1&id={1}&un={2}", ApiAddress.Main, payTotal, GlobalCache.UserInfo.user_name);
        }


        /// <summary>
        /// 二维码下载资源方法
        /// </summary>
        /// <param name="downInfo"></param>
        public async void QrCodeDownloadRes(DownloadDataResult downInfo)
        {
            // The dialog is closed first. A one-item URL list is then built from the QR result so
            // that the same batch download runs.
            await TryCloseAsync(true);
            List<LocalResDownUrlApiInfo> resDownUrlList = new List<LocalResDownUrlApiInfo>();
            // ll_id is turned into a string so it matches the ant + "" lookup in DownloadLocalRes.
            LocalResDownUrlApiInfo downUrl = new LocalResDownUrlApiInfo { ll_id = ThingInfos.First().ResApiInfo.ll_id.ToString() };
            downUrl.urls = new List<string> { downInfo.url };
            resDownUrlList.Add(downUrl);
            try
            {
                await Task.Run(() => DownloadLocalRes(resDownUrlList));
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// 前往充值
        /// </summary>
        public async void GoToRecharge()
        {
            await TryCloseAsync(false);
            // The recharge page opens for the enterprise or the personal account, depending on
            // GlobalCache.IsEnterprise.
            RechargeTypeEnum rechargeType = GlobalCache.IsEnterprise ? RechargeTypeEnum.Enterprise : RechargeTypeEnum.Personal;
            GlobalInfo.Service.Invoke("Recharge",
                new Tuple<RechargeTypeEnum, RechargePageEnum>(rechargeType, RechargePageEnum.IncomeMain));
        }

        /// <summary>
        /// 弹出
        /// </summary>
        /// <param name="thingInfos"></param>
        public static async void Show(params ThingInfo[] thingInfos)
        {
            // Only items showing the cloud icon can be downloaded.
            ThingInfo[] cloudInfos = thingInfos.Where(t => t.IsShowCloudIcon).ToArray();
            if (!cloudInfos.Any())
            {
                MessageBox.Show(Application.Current.MainWindow, "请先更新本地资源状态再下载。", null);
                return;
            }
            int ignoreCount = thingInfos.Length - cloudInfos.Length;
            // The ignored-count notice appears only when several items were passed. A single
            // non-cloud item already returned above.
            if (ignoreCount > 0 && thingInfos.Length > 1)
            {
                MessageBox.Show(Application.Current.MainWindow, string.Format("已忽略{0}个非云端资源", ignoreCount), null);
            }
            // For example, 60 items of which 55 are cloud items show "ignored 5" and then the
            // limit message, and no dialog opens.
            if (cloudInfos.Length > 50)
            {
                MessageBox.Show(Application.Current.MainWindow, "一次最多下载50个资源", null);
                return;
            }
            DownloadLocalResViewModel viewModel = new DownloadLocalResViewModel(cloudInfos);
            // Opens the dialog at 530 by 430 with the DisplayName set in the constructor.
            await IoC.Get<IWindowManager>().ShowDialogAsync(viewModel, null,
                WindowUtil.CreateSettings(530, 430, viewModel.DisplayName));
        }

    }
}
