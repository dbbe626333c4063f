/*
 * Runs a download dialog for a list of resources. When the view loads, InitInfo fetches the user's
 * download info and checks the resource list against the server, dropping resources that have no
 * link and lowering resCount to match. It then rewrites LLIDs through the sync filter and handles
 * CheckType 4 and 5 on their own path; otherwise it sets the pay type, colour and text shown to
 * the user. DownloadResCommand asks the server for links for the LLIDs in Res, attaches the
 * returned urls, closes the dialog and hands the resources to DownloadProxy on a background task.
 * Res is shared: InitInfo may replace it and the command reads it, matching server answers by
 * LLID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PelneZa.Helpers;
using PelneZa.Models;
using PelneZa.Utils;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dapper;
using System.Security.AccessControl;
using Caliburn.Micro;
using PelneZa.Enums;
using System.Windows.Media;

namespace PelneZa.ViewModels
{
    public class ChargeDownloadViewModel : ScreenEx
    {
        /// <summary>
        /// Resources the dialog works on. InitInfo may replace it with a filtered list or with the
        /// server's list, and the download command looks up server results in it by LLID.
        /// </summary>
        List<ResDto> Res;
        /// <summary>
        /// Chooses the path in InitInfo: 4 and 5 take a single type-3 resource, and 6 stops with a
        /// message when Res holds exactly one item; other values go on to the display setup.
        /// </summary>
        int CheckType;
        private DownSourceEnum DownSource;
        private DownWayEnum DownWay;
        private DownChannelEnum DownChannel;

        bool _IsShowIP = false;
        DownloadInfo _InfoDto = null;

        /// <summary>
        /// Gates CanFisrtOk and the IsShowRecharge and BlnShowPay getters; while it is true, those
        /// getters return their backing fields.
        /// </summary>
        bool _IsFisticDown = true;

        RelayCommand _DownloadResCommand;
        bool _blnShowPay = true;
        bool isShowRecharge = false;
        string _StrVipInfo = "";
        string _StrRenderInfo = "";
        string _Assets = "";
        /// <summary>
        /// Starts with the Default flag set so that InitInfo swaps it for the server's matching pay
        /// type.
        /// </summary>
        private DownloadPayType _CurrentPayType = new DownloadPayType { Default = true };

        private Color _DownloadInfoColor;

        private RelayCommand _VipCmd;
        private RelayCommand _LbCmd;
        private string _Url;
        private object _Script;
        /// <summary>
        /// Only stores its arguments; no request is made until the view has loaded.
        /// </summary>
        public ChargeDownloadViewModel(List<ResDto> res, int checkType = 1, DownSourceEnum down_source = DownSourceEnum.DownSourceDefault, DownWayEnum downWay = DownWayEnum.DownWay1, DownChannelEnum down_channel = DownChannelEnum.DownChannelOnlinePage)
        {
            Res = res;
            CheckType = checkType;
            DownSource = down_source;
            DownWay = downWay;
            DownChannel = down_channel;
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            InitInfo();
        }
        public bool BlnShowNasNot { get; set; } = true;

        public async void InitInfo()
        {
            // Sends the user token as a Bearer Authorization header; the result exposes IsOk, data
            // and msg.
            var ret = await WebRequestHelper.HttpResult<DownloadInfo>(ApiAddress.Main + "/api/chrome/download_info", null, new WebHeaderCollection() { { "Authorization", string.Format("Bearer {0}", GlobalInfo.UserToken) } });
            if (ret.IsOk)
            {
                InfoDto = ret.data;
                BlnVRRessCount = InfoDto.type == 4;
                // Resources are only checked against the server when resCount is above zero.
                if (InfoDto.resCount > 0)
                {
                    if (InfoDto.downCookie == true)
                    {
                        // 用户的 hashKey 在本程序中无处保存，发空值
                        var responesWeb = WebRequestHelper.HttpResultWeb<WebResult<List<DownloadDataResult>>>(ApiAddress.Main + "/api/chrome/get_down_url_by_id", string.Join(",", Res.Select(p => p.LLID).ToList()), new WebHeaderCollection() { { "Authorization", string.Format("Bearer {0}", GlobalInfo.UserToken) }, { "hashKey", "" } });
                        if (responesWeb.IsOk)
                        {
                            // The wrapper's data is itself awaitable and is awaited to get the
                            // parsed list.
                            var respones = await responesWeb.data;
                            List<DownloadDataResult> data = respones.data;
                            if (data.Any(p => string.IsNullOrWhiteSpace(p.url)))
                            {
                                // resCount is lowered by the number of blank links. For example,
                                // resCount 5 with 2 blank url entries becomes 3.
                                InfoDto.resCount -= data.Count(p => string.IsNullOrWhiteSpace(p.url));
                                // Drops only the items the service returned with a blank url.
                                // An item missing from the response stays in the list, so the
                                // resCount adjustment above and this filter can disagree.
                                Res = Res.Where(o => !data.Any(p => p.ll_id == o.LLID && string.IsNullOrWhiteSpace(p.url))).ToList();
                            }
                        }
                    }
                    else
                    {
                        // Only Res[0].LLID is sent, so Res must not be empty here.
                        var req = await WebRequestHelper.HttpResult<List<ResDto>>(ApiAddress.Main + "/api/chrome/sourceinfo/get_res_down", Res[0].LLID + "", new WebHeaderCollection() { { "Authorization", string.Format("Bearer {0}", GlobalInfo.UserToken) } });
                        if (req.IsOk)
                        {
                            // Example: Res has 4 items and the server returns 3, so resCount drops
                            // by 1 and Res becomes the server list. When the counts match, the
                            // local list is kept as it is.
                            if (Res.Count != req.data.Count)
                            {
                                InfoDto.resCount -= Res.Count - req.data.Count;
                                Res = req.data;
                            }
                        }
                    }

                }
                // Runs even when syncFilter is empty; ids is the lookup list that GetIdByUrl uses
                // below.
                IdTool.UpdateIdReBypass(InfoDto.syncFilter, out List<string> ids);
                if (!string.IsNullOrEmpty(InfoDto.syncFilter))
                {
                    List<ResDto> newRess = new List<ResDto>();
                    //结合同步过滤，生成新下载链接
                    foreach (var res in Res)
                    {
                        // An id found in the resource's web_down_url replaces its LLID; int.Parse
                        // throws on a value that is not numeric. Items without an id are kept
                        // unchanged, and the order stays the same.
                        var id = IdTool.GetIdByUrl(res.web_down_url, ids);
                        if (string.IsNullOrEmpty(id))
                        {
                            newRess.Add(res);
                            continue;
                        }
                        res.LLID = int.Parse(id);
                        newRess.Add(res);
                    }
                    Res = newRess;
                }
                // Example: CheckType 1 keeps the type-1 items, ordered by stream.pixeCount
                // descending and then by allsize. Values outside 1 to 3 leave Res unsorted.
                var targetRess = CheckType == 1 ? Res.Where(t => t.type == 1).OrderByDescending(o => o.stream.pixeCount).ThenByDescending(o => o.allsize).ToList() : CheckType == 2 ? Res.Where(t => t.type == 2).OrderByDescending(o => o.stream.pixeCount).ThenByDescending(o => o.allsize).ToList() : CheckType == 3 ? Res.OrderByDescending(o => o.stream.pixeCount).ThenByDescending(o => o.allsize).ToList() : Res;
                // Picks the type-3 resource on PageIndex 0 with the highest pixel count, using the
                // larger allsize to break ties; null when there is none.
                var target = Res.Where(t => t.type == 3).OrderByDescending(o => o.stream.pixeCount).ThenByDescending(o => o.allsize).FirstOrDefault(t => t.PageIndex == 0);
                // CheckType 4 mails the single target. CheckType 5 stores a computed savePath and
                // puts the target in InfoDto.RessAll. Both return before the pay type, colour and
                // text are set, so those keep their defaults.
                if (CheckType == 4 || CheckType == 5)
                {
                    if (target != null)
                    {
                        targetRess = new List<ResDto>() { target };
                        if (CheckType == 4)
                        {
                            DowFileTool.DoSendMail(InfoDto, targetRess);
                        }
                        else
                        {
                            foreach (var item in targetRess)
                            {
                                item.savePath = DowFileTool.GetVRpath(InfoDto.type, item.service, item.ResName, item.type, item.PageIndex, item.web_down_url);
                            }
                            InfoDto.RessAll = targetRess;
                        }
                        return;
                    }
                    // Reached only when no type-3 resource sits on page 0; the message includes
                    // InfoDto.name.
                    string message = string.Format("未找到{0}的3级选集资源", InfoDto.name);
                    System.Windows.MessageBox.Show(message);
                    return;
                }
                if (Res.Count == 1)
                {
                    // The browser-plugin suggestion is added only when retire is set, channel is 2
                    // and the dialog came from the online page. When Res holds more than one item,
                    // CheckType 6 carries on to the display setup.
                    if (CheckType == 6)
                    {
                        System.Windows.MessageBox.Show("链接失效" + ((InfoDto.retire && InfoDto.channel == 2 && DownChannel == DownChannelEnum.DownChannelOnlinePage) ? "，建议使用浏览器插件" : ""));
                        return;
                    }
                }
                // The NAS notice depends on NasUtil.IsConnect and on destination being 0, or
                // being 2 while channel is not 1.
                BlnShowNasNot = ((InfoDto.destination == 0 || (InfoDto.destination == 2 && InfoDto.channel != 1)) && NasUtil.IsConnect);

                // The pay type is looked up from InfoDto.pay only while the current one is still
                // the default. A pay no type names (pay 0, no paid plan) keeps the default.
                if (CurrentPayType.Default)
                {
                    CurrentPayType = InfoDto.types.Where(o => o.Id == InfoDto.pay).FirstOrDefault() ?? CurrentPayType;
                }
                // Takes a hex colour from whichever pay type is now current, either the server's
                // or the default.
                DownloadInfoColor = ColorConverterHelper.HexToColor(CurrentPayType.Color);
                // A pay of 0 hides the pay panel and shows the recharge option; any other value
                // leaves both flags as they are.
                if (InfoDto.pay == 0)
                {
                    BlnShowPay = false;
                    this.IsShowRecharge = true;
                }
                StrVipInfo = InfoDto.vip_str;
                StrRenderInfo = InfoDto.renderInfo;
            }
            else
            {
                // On failure only the message is shown, and every display field keeps its default.
                System.Windows.MessageBox.Show($" {ret.msg}");
            }
        }
        public DownloadInfo InfoDto { get => _InfoDto; set => _InfoDto = value; }
        public bool BlnVRRessCount { get; set; } = false;
        public RelayCommand DownloadResCommand
        {
            get
            {
                // Created on first access and then cached; whether it can run is decided by
                // CanFisrtOk.
                return _DownloadResCommand = _DownloadResCommand ?? new RelayCommand(async a =>
                {
                    // 是否已付费由服务端决定：只有服务端给出下载链接的资源才会下载
                    var payType = a as DownloadPayType ?? CurrentPayType;
                    var ret = await LykApi.GetDownloadApi().GetDownloadData(new DownloadParams
                    {
                        ll_id = string.Join(",", Res.Select(p => p.LLID)),
                        pay_type = payType.pay_type,
                        down_way = (int)DownWay,
                        down_source = (int)DownSource,
                        down_channel = (int)DownChannel
                    });
                    // A null result or a failed call shows msg (empty when the result is null) and
                    // leaves the dialog open.
                    if (ret == null || !ret.IsOk)
                    {
                        System.Windows.MessageBox.Show($" {ret?.msg}");
                        return;
                    }
                    var ress = new List<ResDto>();
                    // Example: the server returns 12 with a url and 13 with a blank one, so only
                    // 12 is downloaded. An ll_id that is not in Res is skipped, and with duplicate
                    // LLIDs only the first match gets the url.
                    foreach (var data in ret.data.Where(p => !string.IsNullOrWhiteSpace(p.url)))
                    {
                        var res = Res.FirstOrDefault(p => p.LLID == data.ll_id);
                        if (res == null)
                            continue;
                        res.web_down_url = data.url;
                        ress.Add(res);
                    }
                    // Closes the dialog first; the downloads then start on the thread pool and do
                    // not hold the UI thread.
                    await TryCloseAsync(true);
                    await Task.Run(() => DownloadResources(ress));
                }, a => CanFisrtOk(a as DownloadPayType));
            }
        }
        public bool IsShowRecharge { get => _IsFisticDown && isShowRecharge; set => isShowRecharge = value; }
        public bool BlnShowPay { get => _IsFisticDown && _blnShowPay; set => _blnShowPay = value; }
        public string StrVipInfo { get => _StrVipInfo; set => _StrVipInfo = value; }
        public string StrRenderInfo { get => _StrRenderInfo; set => _StrRenderInfo = value; }
        public string Assets { get => _Assets; set => _Assets = value; }
        public DownloadPayType CurrentPayType { get => _CurrentPayType; set => _CurrentPayType = value; }
        public Color DownloadInfoColor { get => _DownloadInfoColor; set => _DownloadInfoColor = value; }
        private bool CanFisrtOk(DownloadPayType a)
        {
            return _IsFisticDown;
        }
        public RelayCommand VipCmd
        {
            get
            {
                return _VipCmd = _VipCmd ?? new RelayCommand(async a =>
                {
                    // Writes the backing field directly; reading IsShowRecharge still depends on
                    // _IsFisticDown.
                    isShowRecharge = true;
                    BlnShowPay = true;
                });
            }
        }
        public RelayCommand LbCmd
        {
            get
            {
                return _LbCmd = _LbCmd ?? new RelayCommand(async a =>
                {
                    // Reverses VipCmd by hiding both the pay panel and the recharge option.
                    BlnShowPay = false;
                    isShowRecharge = false;
                });
            }
        }
        /// <summary>
        /// 充会员
        /// </summary>
        public async void Recharge()
        {
            try
            {
                //充会员
                var url = string.Format(InfoDto.payUrl, CurrentPayType.Id);               
                IoC.Get<IBrowserService>().Open(url);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// nas推流
        /// </summary>
        public void NasLink()
        {
            try
            {

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 把服务端给出下载链接的资源交给下载器
        /// </summary>
        public void DownloadResources(List<ResDto> ress)
        {
            foreach (var res in ress)
            {
                // Each resource is added to DownloadingLst before its download is started with the
                // web_down_url set by the command.
                DownloadProxy.DownloadingLst.Add(res);
                DownloadProxy.InitializingResourceDownloads(res, res.web_down_url);
            }
        }

        public string Url { get => _Url; set => _Url = value; }
        public object Script { get => _Script; set => _Script = value; }
        /// <summary>
        /// 页面脚本可调用的桥接对象（扫码下载回调）
        /// </summary>
        public void InitSm()
        {
            try
            {
                // The script object holds this view model. If its construction throws, the
                // exception is caught and Script keeps its earlier value.
                Script = new QRDownloadScript(this);
            }
            catch (Exception e)
            {

            }
        }
    }
}
