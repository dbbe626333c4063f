/*
 * Holds one shared object with the client's settings, window configuration, sign-in data,
 * favorites and compare list, plus the commands that views bind to in order to act on resources.
 * Each resource command accepts either one ResDto or a sequence of them; ToResList turns that into
 * a list before any work is done. From there a command may open a browser, a collect window or a
 * download dialog, change flags on the resources, call the like API, or edit the compare list. The
 * compare list lives inside WinInfo, so it is stored with the window configuration. Two
 * static-style helpers at the end build a render-version message and a share link.
 */
using System;
using Caliburn.Micro;
using DotNetBrowser;
using KuWebHelper;
using PelneZa.Models;
using PelneZa.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Windows;
using PelneZa.Enums;
using MelnoRaKuWinCore.Common;
using NLog.LayoutRenderers;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Linq;

namespace PelneZa
{
    /// <summary>
    /// Views reach the shared state and commands through the static Instance rather than by
    /// creating objects, because the constructor is private.
    /// </summary>
    public class CommonStaticProperty : PelneZa.NotifyBase
    {
        /// <summary>
        /// Field initializers run in text order, so _Instance is still null when this line runs and
        /// a new object is always built when the class is first used.
        /// </summary>
        public static CommonStaticProperty Instance = _Instance ?? new CommonStaticProperty();

        private static CommonStaticProperty _Instance = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CommonStaticProperty()
        {
            // The command objects for liking, comparing, collecting, downloading and the browser
            // actions are built once here; the getters below only hand back these same objects.
            _LoveResCommand = new RelayCommand(LoveRes);
            _CompareResCommand = new RelayCommand(ShowCompareList);
            // A single ResDto goes through ShowCollectResList. Anything else is converted by
            // ToResList, so an unknown parameter becomes an empty list and OpenCollect then shows
            // nothing.
            _CollectResCommand = new RelayCommand(o => { if (o is ResDto r) ShowCollectResList(r); else OpenCollect(ToResList(o)); });
            _DownloadResWinCommand = new RelayCommand(o => ShowDownloadDialog(o));
            // Each selected resource opens its own web_down_url through the browser service's
            // signed-in open, so three resources open three pages.
            _ToWebsiteDownloadCmd = new RelayCommand(o => ToResList(o).ForEach(r => IoC.Get<IBrowserService>().OpenWithSignin(r.web_down_url)));
            // Setting Status to 0 puts every selected resource back in the "process later" state;
            // nothing is sent to the server here.
            _LaterProcessCmd = new RelayCommand(o => ToResList(o).ForEach(r => r.Status = 0));
            // The download URLs are joined one per line. With an empty selection the clipboard is
            // set to an empty string rather than left as it was.
            _CopyInfoCmd = new RelayCommand(o => System.Windows.Clipboard.SetText(string.Join(Environment.NewLine, ToResList(o).Select(r => r.web_down_url))));
            // Opening a singleton window only brings the existing resource detail window to the
            // front; the parameter is ignored.
            SingletonWindowAction = o => IoC.Get<PelneZa.ViewModels.Detail.ResDetailMainViewModel>().SetTop();
        }

        /// <summary>
        /// 命令参数（单个 ResDto 或 List&lt;ResDto&gt;）转为资源列表
        /// </summary>
        private static System.Collections.Generic.List<ResDto> ToResList(object p)
        {
            // A single resource is wrapped in a new list, so callers can handle one item and many
            // items the same way.
            if (p is ResDto r) return new System.Collections.Generic.List<ResDto> { r };
            // A sequence is copied with ToList, so later changes to the caller's collection do not
            // affect the work in progress. Null or any other type yields an empty list, never
            // null.
            return (p as System.Collections.Generic.IEnumerable<ResDto>)?.ToList() ?? new System.Collections.Generic.List<ResDto>();
        }

        #region 配置属性
        /// <summary>
        /// 客户端的界面设置
        /// </summary>
        public AppSettings MyAppSettings { get; } = new AppSettings();

        /// <summary>
        /// 当前企业
        /// </summary>
        public CompanyInfo CurrentEnterprise { get; set; } = new CompanyInfo();

        /// <summary>
        /// 收藏列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PelneZa.Models.ResDto> FavoritesList { get; } = new System.Collections.ObjectModel.ObservableCollection<PelneZa.Models.ResDto>();

        /// <summary>
        /// 已在“更多应用”中的菜单
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PelneZa.Models.HomeMenuInfo> MoreMenuLst { get => _MoreMenuLst ?? (_MoreMenuLst = new System.Collections.ObjectModel.ObservableCollection<PelneZa.Models.HomeMenuInfo>()); set => _MoreMenuLst = value; }

        // Created on first read, like WinInfo: HomeMenuInfo holds a WPF image, so creating the list when the class loads needs PresentationCore.
        private System.Collections.ObjectModel.ObservableCollection<PelneZa.Models.HomeMenuInfo> _MoreMenuLst;

        /// <summary>
        /// 保存的界面配置（同 <see cref="WinInfo"/>）
        /// </summary>
        public PelneZa.Models.WinConfigInfo Config => WinInfo;

        /// <summary>
        /// 打开单例窗口的处理
        /// </summary>
        public Action<object> SingletonWindowAction { get; set; }

        private PelneZa.Models.WinConfigInfo _WinInfo;

        /// <summary>
        /// The configuration object is created on the first read if none was assigned. Config and
        /// CompareCache both read it through this property, so they never see null.
        /// </summary>
        public PelneZa.Models.WinConfigInfo WinInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _WinInfo ?? (_WinInfo = new PelneZa.Models.WinConfigInfo()); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _WinInfo = value; }
        }


        /// <summary>
        /// 对比列表（保存在窗口配置中）
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ComparData> CompareCache => WinInfo.ComparDatas;

        /// <summary>
        /// Created on first access. Only a List&lt;ComparData&gt; is accepted; an array or any
        /// other parameter type does nothing.
        /// </summary>
        private RelayCommand _DeleteComparCmd;
        /// <summary>
        /// 从对比列表移除（参数 List&lt;ComparData&gt;）
        /// </summary>
        public RelayCommand DeleteComparCmd => _DeleteComparCmd ?? (_DeleteComparCmd = new RelayCommand(o =>
        {
            if (o is System.Collections.Generic.List<ComparData> lst)
            {
                // Items are removed by the collection's equality check. Entries that are not in
                // the compare list are skipped without error.
                foreach (var c in lst) CompareCache.Remove(c);
            }
        }));

        private RelayCommand _LoveComparCmd;
        /// <summary>
        /// 点赞对比图片（参数 List&lt;ComparData&gt;）
        /// </summary>
        public RelayCommand LoveComparCmd => _LoveComparCmd ?? (_LoveComparCmd = new RelayCommand(async o =>
        {
            // The parameter must be a List<ComparData> here, unlike the ResDto commands, which
            // also accept a single item.
            if (o is System.Collections.Generic.List<ComparData> lst)
            {
                // Likes are sent one after another. Each result is ignored, so no count or flag on
                // the compare entries changes.
                foreach (var c in lst) await LykApi.GetDownloadApi().AddLoves(new PelneZa.Models.Dto.Param.LLIDParams() { ll_id = c.LLID.ToString() });
            }
        }));

        private RelayCommand _CollectComparCmd;
        /// <summary>
        /// 收藏对比图片（参数 List&lt;ResDto&gt;）：打开收藏夹选择，同 <see cref="CollectResCommand"/>
        /// </summary>
        public RelayCommand CollectComparCmd => _CollectComparCmd ?? (_CollectComparCmd = new RelayCommand(o => OpenCollect(ToResList(o))));

        private PelneZa.Models.SigninInfo _SigninInfo;

        public PelneZa.Models.SigninInfo SigninInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _SigninInfo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _SigninInfo = value; }
        }


        private RelayCommand _LoveResCommand;

        public RelayCommand LoveResCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _LoveResCommand; }
        }

        private RelayCommand _CompareResCommand;

        public RelayCommand CompareResCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CompareResCommand; }
        }

        private RelayCommand _CollectResCommand;

        public RelayCommand CollectResCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CollectResCommand; }
        }

        private RelayCommand _DownloadResWinCommand;

        public RelayCommand DownloadResWinCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _DownloadResWinCommand; }
        }


        /// <summary>
        /// Adds resources to the compare list, keeping the LLID as the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowCompareList(object a)
        {
            // 加入对比列表（按 LLID 不重复）
            foreach (var r in ToResList(a))
            {
                // The flag is set before the duplicate check, so a resource already in the list is
                // still marked as compared.
                r.IsCompare = true;
                // Example: two resources with LLID 7 in one call produce one entry, because the
                // second finds the first by LLID; both are still flagged.
                if (CompareCache.Any(c => c.LLID == r.LLID)) continue;
                CompareCache.Add(new ComparData { LLID = r.LLID, ImageUrl = r.ImageUrl, IdAlias = r.LLIDAlias, DataType = r.ResType, DetailUrlAlias = r.detail_url_alias });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowCollectResList(PelneZa.Models.ResDto a)
        {
            OpenCollect(new System.Collections.Generic.List<ResDto> { a });
        }

        /// <summary>
        /// 打开收藏夹选择（收藏给定的资源）
        /// </summary>
        private void OpenCollect(System.Collections.Generic.List<ResDto> res)
        {
            // An empty selection opens no window.
            if (res.Count == 0) return;
            GlobalInfo.WindowManager.ShowWindowAsync(new CollectViewModel(res, null));
        }

        /// <summary>
        /// 点赞资源
        /// </summary>
        private async void LoveRes(object a)
        {
            foreach (var r in ToResList(a))
            {
                // Each like waits for the previous one to finish. A failed call leaves that
                // resource unchanged, and the loop goes on with the next.
                if (await LykApi.GetDownloadApi().AddLoves(new PelneZa.Models.Dto.Param.LLIDParams() { ll_id = r.LLID.ToString() }))
                {
                    r.IsLove = true;
                    // The count is raised on the client only after the API reports success, e.g. 5
                    // becomes 6, with no fresh count read back from the server.
                    r.LoveCount++;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowFirstView(object a)
        {
            PelneZa.ViewModels.Max.FirstDragDropViewModel.Show();
        }

        /// <summary>
        /// The optional arguments pass a source, a download way and a channel to the dialog; the
        /// fixed 1 is always passed as its second argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void ShowDownloadDialog(object p, DownSourceEnum down_source = DownSourceEnum.DownSourceDefault, DownWayEnum downWay = DownWayEnum.DownWay1, DownChannelEnum down_channel = DownChannelEnum.DownChannelOnlinePage)
        {
            var res = ToResList(p);
            // With no resources, no dialog is shown and the method returns at once.
            if (res.Count == 0) return;
            await GlobalInfo.WindowManager.ShowDialogAsync(new ChargeDownloadViewModel(res, 1, down_source, downWay, down_channel));
        }




        #region 以浏览器方式进行下载 的 相关command
        private RelayCommand _ToWebsiteDownloadCmd;
        public RelayCommand ToWebsiteDownloadCmd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ToWebsiteDownloadCmd; }
        }

        private RelayCommand _LaterProcessCmd;
        public RelayCommand LaterProcessCmd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _LaterProcessCmd; }
        }


        private RelayCommand _CopyInfoCmd;
        public RelayCommand CopyInfoCmd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CopyInfoCmd; }
        }
        #endregion
        #endregion


        #region 其他功能
        /// <summary>
        /// Builds a user message for a data source type and a render version. Any type other than
        /// Chrome, Kwai and DouYin returns the empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRenderInfo(DataType type, int renderVersion)
        {
            var res = "";

            switch (type)
            {
                case DataType.Chrome:
                    {
                        //无谷歌内核，但可能是打印出来的
                        if (renderVersion == SystemInformationHelper.NoChromePrintRead || renderVersion == SystemInformationHelper.NoChromePrint)
                        {
                            res = $"当前数据来源于Chrome内核调用内容，当前内核信息获取失败，请截图联系作者处理。";
                        }
                        else
                        {
                            // The comparison is inclusive: a version equal to
                            // DefaultChromeMinVersion counts as supported and gets the "check for
                            // updates" message.
                            if (renderVersion >= Constants.DefaultChromeMinVersion)
                            {
                                res = $"当前Chrome内核版本{renderVersion} 支持最新相关数据获取，请检查程序是否有更新版本。";
                            }
                            else
                            {
                                res = $"当前Chrome内核版本{renderVersion}过低，请停用当前版本浏览器，使用指定版本{Constants.DefaultChromeMinVersion}及以上版本内核，即可。";
                            }
                        }
                        
                        break;
                    }
                case DataType.Kwai:
                    {
                        //无谷歌内核，但可能是打印出来的
                        if (renderVersion == SystemInformationHelper.NoKwaiPrint)
                        {
                            res = $"当前数据可能来源于快手极速版打印，请参考配置类型说明，更改配置方式";
                        }
                        else if (renderVersion == SystemInformationHelper.NoKwaiPrintRead)
                        {
                            res = $"当前数据来源于快手极速版贴纸调用内容，目前此内核信息获取失败，请截图联系作者处理。";
                        }
                        else
                        {
                            res = $"当前快手极速版内核版本{renderVersion} 支持最新相关数据获取，请检查程序是否有更新版本。";

                        }
                        break;
                    }
                case DataType.DouYin:
                    {
                        // For DouYin no version check is made; any value, including a sentinel, is
                        // reported as supported.
                        res = $"当前抖音内核版本{renderVersion} 支持最新相关数据获取，请检查程序是否有更新版本。";
                        break;
                    }

                default:
                    break;
            }


            return res;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetShareLink(string url, DataType dy, string resName, string llidAlias)
        {
            // The four values fill the query keys sn, dy, name and ll in that order, exactly as
            // given. dy is the enum member's name from ToString, not its number.
            return $"https://share.example/compard/shareIndex.html?sn={url}&dy={dy.ToString()}&name={resName}&ll={llidAlias}";
        }
        #endregion
    }
}
