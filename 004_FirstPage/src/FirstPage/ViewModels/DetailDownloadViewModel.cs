/*
 * Backs a resource's online download detail panel as a Caliburn.Micro screen: when the view loads,
 * InitData fetches the resource record over HTTP and fills the bound display strings. GeiFileList
 * and GetSubItemFromPartString list a resource path by asking the client command channel first and
 * falling back to an HTTP helper when that yields null. They fill FileList or SubFileList using
 * the link and password held in OnlineResDetailInfo. The Download_Do* handlers receive events for
 * every resource, act only on ones whose id equals LLID, and update state and progress.
 * OpenMaxWithModel passes several permission checks before opening a model through the plugin
 * helper, either from the selected item's path or from a local model folder.
 */
using PelneZa;
using PelneZa.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using System.Collections.ObjectModel;
using System.Linq;
using PelneZa.Enums;
using FirstPage.Model;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FirstPage.ViewModels
{
    /// <summary>
    /// 在线文件下载详情
    /// </summary>
    public partial class DetailDownloadViewModel : Screen
    {
        /// <summary>
        /// Backing field of LLID; each download event handler compares its incoming id with this
        /// value and ignores events for other resources.
        /// </summary>
        private int llid;
        /// <summary>
        /// Display alias of the id, overwritten by InitData from the fetched record.
        /// </summary>
        private string aliasId;
        private DataType resType;
        /// <summary>
        /// 在线资源下载信息
        /// </summary>
        public OnlineResDetailDto OnlineResDetailInfo;
        /// <summary>
        /// Set by Download_DoDecompress to the folder the archive is being unpacked into.
        /// </summary>
        private string filePaht;
        private ObservableCollection<CommonModel> fileList;
        private bool isLoadingFileList;
        private FileDetailInfo selFileInfo;
        private RownloadDetailResInfo downloadDetailResInfo;
        private string subFileInfoErrMsg;
        private ObservableCollection<FileDetailInfo> subFileList;
        private string fileListErrMsg;
        private bool canGetSubFiles;
        private int errorLinkCount;
        private ObservableCollection<string> lstErrorLinks;
        private string strDownloadInfo;
        private string resNumberInfo;
        private DownloadInfo downloadInfo;
        private RelayCommand downloadCommand;
        private bool isDownloading;
        private string versionInfo;
        private string fileType;
        private string fileSizeStr;
        private string fileSizeStrPart;
        private string idCode;
        private string viewControlName;
        private string isHideShowCpyIdCode;
        private DownloadPayType payType;
        /// <summary>
        /// Reset to true at the start of each GetSubItemFromPartString call and set to false only
        /// when the resolved download link is missing.
        /// </summary>
        private bool isCanGetErrs;
        private bool _isOnline;
        private bool _skipStarsUpdate;
        private Visibility viewFileListErrShow;
        private Visibility subFileInfoErrShow;
        private Visibility subFileInfoShow;
        private Visibility subFileListErrShow;
        /// <summary>
        /// GeiFileList clears and refills this same collection rather than replacing it, so
        /// bindings keep the same instance.
        /// </summary>
        public ObservableCollection<CommonModel> FileList { get => fileList; set => Set(ref fileList, value); }
        /// <summary>
        /// Replaced with a new collection on each sub-listing, so the view must bind through the
        /// property to see the change.
        /// </summary>
        public ObservableCollection<FileDetailInfo> SubFileList { get => subFileList; set => Set(ref subFileList, value); }
        public string SubFileInfoErrMsg { get => subFileInfoErrMsg; set => Set(ref subFileInfoErrMsg, value); }
        public string StrDownloadInfo { get => strDownloadInfo; set => Set(ref strDownloadInfo, value); }
        public string ResNumberInfo { get => resNumberInfo; set => Set(ref resNumberInfo, value); }
        public string VersionInfo { get => versionInfo; set => Set(ref versionInfo, value); }
        public string FileType { get => fileType; set => Set(ref fileType, value); }
        public string FileSizeStr { get => fileSizeStr; set => Set(ref fileSizeStr, value); }
        public string FileSizeStrPart { get => fileSizeStrPart; set => Set(ref fileSizeStrPart, value); }
        public string IdCode { get => idCode; set => Set(ref idCode, value); }
        public string ViewControlName { get => viewControlName; set => Set(ref viewControlName, value); }
        public string IsHideShowCpyIdCode { get => isHideShowCpyIdCode; set => Set(ref isHideShowCpyIdCode, value); }
        public Visibility ViewFileListErrShow { get => viewFileListErrShow; set => Set(ref viewFileListErrShow, value); }
        public Visibility SubFileInfoErrShow { get => subFileInfoErrShow; set => Set(ref subFileInfoErrShow, value); }
        public Visibility SubFileInfoShow { get => subFileInfoShow; set => Set(ref subFileInfoShow, value); }
        public Visibility SubFileListErrShow { get => subFileListErrShow; set => Set(ref subFileListErrShow, value); }
        private string detailUUID;
        private bool isD3DownloadEnable;
        private string iconImage;
        private bool isDecompress;
        private bool isShowNext;
        private DownLoadState downState;
        private bool isStartDownload;
        private string progressText;
        private string speedText;
        private double progressWidth;
        /// <summary>
        /// Set when a download event changed the progress fields, for the view to redraw.
        /// </summary>
        public bool isNeedUpdateProgress;
        public string DetailUUID { get => detailUUID; set => Set(ref detailUUID, value); }
        /// <summary>
        /// True when the resource can be downloaded to this machine (local channel) rather than to the cloud library.
        /// </summary>
        public bool IsD3DownloadEnable { get => isD3DownloadEnable; set => Set(ref isD3DownloadEnable, value); }
        public string IconImage { get => iconImage; set => Set(ref iconImage, value); }
        public bool IsDecompress { get => isDecompress; set => Set(ref isDecompress, value); }
        public bool IsShowNext { get => isShowNext; set => Set(ref isShowNext, value); }
        public DownLoadState DownState { get => downState; set => Set(ref downState, value); }
        public bool IsStartDownload { get => isStartDownload; set => Set(ref isStartDownload, value); }
        public string ProgressText { get => progressText; set => Set(ref progressText, value); }
        public string SpeedText { get => speedText; set => Set(ref speedText, value); }
        public double ProgressWidth { get => progressWidth; set => Set(ref progressWidth, value); }
        /// <summary>
        /// 资源id
        /// </summary>
        public int LLID { get => llid; set => Set(ref llid, value); }
        /// <summary>
        /// 资源id, 数值
        /// </summary>
        public string llidAlias { get => aliasId; set => Set(ref aliasId, value); }
        /// <summary>
        /// 资源类型
        /// </summary>
        public DataType ResType { get => resType; set { resType = value; } }
        /// <summary>
        /// Collections are created here so bindings have non-null lists before any listing runs.
        /// The DTO may be null; InitData then fills it from the server.
        /// </summary>
        public DetailDownloadViewModel(int llid, DataType resType, string resName, string idAlias, OnlineResDetailDto onlineResDetailInfo)
        {
            fileList = new ObservableCollection<CommonModel>();
            subFileList = new ObservableCollection<FileDetailInfo>();
            canGetSubFiles = true;
            lstErrorLinks = new ObservableCollection<string>();
            FileItems = new ObservableCollection<FileDetailInfo>();
            MaxVersionsModel = new ObservableCollection<CommonModel>();
            isCanGetErrs = true;
            LLID = llid;
            ResType = resType;
            ResName = resName;
            llidAlias = idAlias;
            OnlineResDetailInfo = onlineResDetailInfo;
        }
        /// <summary>
        /// InitData runs on every view load, so reloading the view fetches the record again.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            InitData();
        }
        /// <summary>
        /// Being async void, InitData cannot be awaited: the caller continues at the first await,
        /// and the fields fill in later.
        /// </summary>
        public async void InitData()
        {
            // The saved record (rating, tags, remark, local files) or the pay info is loaded
            // alongside, whatever the answer below, on the UI thread (the detail's tab refresh
            // calls InitData from a worker thread; the file lists are bound).
            Execute.OnUIThread(LoadInfo);
            HttpResponseMessage rst;
            try
            {
                // The resource id is appended to the query string with type=1; network failures
                // and timeouts are swallowed by the catch below.
                rst = await HttpClientHelper.PrivateitniClient.GetAsync("api/LiuYunKu/GetDownLiuYunKuResInfo?type=1&llid=" + LLID);
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                // A server that cannot be reached leaves the fields as they are.
                return;
            }
            // The body is read before the status check so a non-OK reply's body can be shown to
            // the user as the dialog text.
            var contentStr = await rst.Content.ReadAsStringAsync();
            if (rst.StatusCode != System.Net.HttpStatusCode.OK)
            {
                GlobalInfo.Tip.ShowDialog(contentStr);
                return;
            }
            var dto = Newtonsoft.Json.JsonConvert.DeserializeObject<OnlineResDetailDto>(contentStr);
            // A DTO given to the constructor is kept, so the link and password used by the
            // listings come from it rather than from this response; only a missing one is filled.
            if (OnlineResDetailInfo == null)
            {
                OnlineResDetailInfo = dto;
            }
            ResName = dto.ResName;
            StrDownloadInfo = dto.DownloadDesc;
            // Example: a record with LLID 1234 and RenderVersion 5 shows "id:1234" and "v5".
            ResNumberInfo = "id:" + dto.LLID;
            VersionInfo = "v" + dto.RenderVersion;
            FileType = dto.FileTypeDesc;
            FileSizeStr = dto.RarSize;
            // RarSize is shown as sent, while FileSizePart is formatted locally by
            // CoreUtil.GetFileSizeString.
            FileSizeStrPart =  CoreUtil.GetFileSizeString(dto.FileSizePart);
            

            IsHideShowCpyIdCode = "hide";
            ViewControlName = "key";
            
            IdCode = "";
            // Every type except the game type shows the plain id with no decimal places, so 1234
            // gives "1234"; the game type gets its alias from LLIDHelper.
            if (dto.ResType != DataType.a游戏)
            {
                llidAlias = dto.LLID.ToString("f0");
            }
            else
            {
                llidAlias = LLIDHelper.GetLLIDAlias(dto.LLID);
            }

            // Both error areas are hidden only on this success path; the early returns above leave
            // them as they were.
            ViewFileListErrShow = Visibility.Collapsed;
            SubFileInfoErrShow = Visibility.Collapsed;
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePaht { get => filePaht; set { filePaht = value; } }

        /// <summary>
        /// Lists one path of the resource. Without a detail DTO it does nothing, because the link
        /// and password come from it. A null reply from the client channel falls back to the HTTP
        /// helper at the configured host.
        /// </summary>
        private async void GeiFileList(string resPath)
        {
            if (OnlineResDetailInfo == null)
            {
                return;
            }
            var result = await CmdHelper.UWPCmd.ConnectClientAsync("DownloadFileList", new WithDownloadHelper.DownloadFileListParamHelper()
            {
                LanZouUrl = OnlineResDetailInfo.DownLiuYunKuLink,
                PassWord = OnlineResDetailInfo.DownPassword,
                ResPath = resPath
            });

            if (result == null)
            {
                result = await linè.RedirectHelper.DicHelper.DownloadFileListAsync(linCommon.Comm.AppSettingsHomeHelper._config.ApiLanZouHost + "Common/Api/DownloadResFileToCopyLink", resPath);
            }

            // On failure the previous rows stay in FileList and only a centred tip with the server
            // message is shown.
            if (result.IsSuccess)
            {
                FileList.Clear();
                foreach (var item in result.Info)
                {
                    var rst = new FileDetailInfo();
                    rst.Name = item.Name;
                    rst.Size = item.Size;
                    rst.Path = item.Path;
                    rst.ParentPath = item.ParentPath; 
                    rst.UpdateTime = item.UpdateTime;
                    rst.FileTypeIcon = FirstPage.Util.IconHelp.GetSystemIconByPath(24, rst.Name); 
                    rst.IsFolder = item.IsFolder; 
                    // Data1 picks the folder or file icon, Data5 is the path prefixed with "P",
                    // and Data7 carries the whole FileDetailInfo for handlers that need more than
                    // the columns.
                    FileList.Add(new CommonModel()
                    {
                        Data1 = rst.IsFolder == true ? LRexOfConverter.FileFolder : LRexOfConverter.FileFile,
                        Data2 = rst.Name,
                        Data3 = rst.Size,
                        Data4 = rst.UpdateTime,
                        Data5 = "P" + rst.Path,
                        Data6 = rst.IsFolder,
                        Data7 = rst
                    });
                }
            }
            else
            {
                GlobalInfo.Tip.ShowCenterTip(result.Message);
            }
        }

        /// <summary>
        /// 获取文件的子文件数据
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="isFolder">是否为目录</param>
        /// <returns></returns>
        private async Task<FileDetailInfo> GetSubItemFromPartString(string path, bool isFolder)
        {
            isCanGetErrs = true;
            var info = new FileDetailInfo();
            // Emptied before any await, so the previous folder's items disappear at once rather
            // than after the request finishes.
            SubFileList = new ObservableCollection<FileDetailInfo>();
            SubFileListErrShow = Visibility.Collapsed;
            if (LRex.Core.Helper.WithRegex.IsEmailAddr(path, OptionsService.Instance.m_RandomNum))
            {
                //base64解码
                var pathbase64 = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(path));
                var rst = await MainPage.Instance.GetBase64PathLanZouPathModel(pathbase64);
                GlobalInfo.Log.Info($"获取{path}-{rst.DownloadLink},isOk：{rst.IsOk}");
                if (rst.IsOk)
                {
                    info = await MainPage.Instance.GetFileInfoByLanZou(rst.DownloadLink, rst.Password, false, OptionsService.Instance.m_RandomNum, true);
                    // With no usable download link, a dialog and the inline message are both shown
                    // and the method returns null before listing anything.
                    if (info == null || info.DownURL == null)
                    {
                        isCanGetErrs = false;
                        GlobalInfo.Tip.ShowDialog("下载链接不存在!", "错误");
                        SubFileInfoErrMsg = "下载链接不存在!";
                        SubFileInfoErrShow = Visibility.Visible;
                        SubFileInfoShow = Visibility.Hidden;
                        return null;
                    }
                }
                else
                {
                    // A failed resolution shows the error but does not return: the listing below
                    // still runs and, if it succeeds, collapses SubFileInfoErrShow again.
                    SubFileInfoShow = Visibility.Collapsed;
                    SubFileInfoErrShow = Visibility.Visible;
                    SubFileInfoErrMsg = "加载失败 ☹";
                }
            }
            // Unlike GeiFileList, a missing detail DTO does not stop the call here; the
            // null-conditional operators send a null link and password instead.
            var result = await CmdHelper.UWPCmd.ConnectClientAsync("DownloadFileList", new WithDownloadHelper.DownloadFileListParamHelper()
            {
                LanZouUrl = OnlineResDetailInfo?.DownLiuYunKuLink,
                PassWord = OnlineResDetailInfo?.DownPassword,
                ResPath = path
            });

            if (result == null)
            {
                result = await linè.RedirectHelper.DicHelper.DownloadFileListAsync(linCommon.Comm.AppSettingsHomeHelper._config.ApiLanZouHost + "Common/Api/DownloadResFileToCopyLink", path);
            }
            

            if (result.IsSuccess)
            {
                SubFileInfoErrShow = Visibility.Collapsed;

                var subLst = new ObservableCollection<FileDetailInfo>();
                foreach ( var item in result.Info)
                {
                    var rst = new FileDetailInfo();
                    rst.Name = item.Name;
                    rst.Size = item.Size;
                    rst.Path = item.Path;
                    rst.ParentPath = item.ParentPath;
                    rst.UpdateTime = item.UpdateTime;
                    rst.FileTypeIcon = FirstPage.Util.IconHelp.GetSystemIconByPath(24, rst.Name);
                    rst.IsFolder = item.IsFolder;
                    // Only files get the link and password, so folder entries carry neither.
                    if (!item.IsFolder)
                    {
                        rst.DownLink = OnlineResDetailInfo?.DownLiuYunKuLink;
                        rst.DownPassword = OnlineResDetailInfo?.DownPassword;
                    }
                    subLst.Add(rst);
                }
                SubFileList = subLst;
                
                // An empty successful listing reuses the error area to show a "no data" message
                // while SubFileList stays empty.
                if (result.Info.Count == 0) {
                    SubFileInfoErrShow = Visibility.Visible;
                    SubFileInfoErrMsg = "暂无数据哦(｡•́︿•̀｡)";
                }
            }
            else
            {
                
                SubFileInfoErrShow = Visibility.Visible; 
                // A failure with an empty server message falls back to a generic retry text.
                if (string.IsNullOrEmpty(result.Message))
                {
                    SubFileInfoErrMsg = "获取数据出错了,请重试(ಥ﹏ಥ)";
                }
                else
                {
                    SubFileInfoErrMsg = (result.Message);
                }
            }
            return info;
        }

        /// <summary>
        /// Tries the string as an image URL. If building the Uri or BitmapImage throws, it uses the
        /// 16-pixel system icon for that string as a path. If that also throws, the outer catch
        /// returns null.
        /// </summary>
        private BitmapSource GetImageSource(string url)
        {
            try
            {
                BitmapSource image;
                try
                {
                    image = new BitmapImage(new Uri(url));
                }
                catch (Exception)
                {
                    image = FirstPage.Util.IconHelp.GetSystemIconByPath(16, url);
                }
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Wraps this one resource in a list and hands it to the shared download dialog, tagged as
        /// an online source from the detail way and channel.
        /// </summary>
        public void Download()
        {
            var lstRes = new List<ResDto>
            {
                new ResDto
                {
                    LLID = LLID,
                    ResType = ResType
                }
            };
            CommonStaticProperty.Instance.ShowDownloadDialog(lstRes, DownSourceEnum.Online, DownWayEnum.Detail, DownChannelEnum.Detail);
        }

        /// <summary>
        /// The checks run in order: close the right-click menu, require a Max file to be selected,
        /// then resource permission, then company permission. After that, it opens remotely with
        /// the selected path, or through Max if it is running with the plugin installed, or from a
        /// local model folder.
        /// </summary>
        public void OpenMaxWithModel(CommonModel info)
        {
            IsShowFileListRightMenu = false;
            if (!SelFileItem.IsMaxFile)
            {
                return;
            }
            var resInfo = new CommonResInfo();
            resInfo.TypeId = (int)ResType;
            resInfo.ResourceId = OnlineResDetailInfo.LLID;
            if (!PermissionHelper.CheckResPermission(resInfo, true))
            {
                return;
            }
            if (!GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions._专栏, false, true))
            {
                return;
            }
            if (!MaxPluginHelper.IsUseLocalModel())
            {
                MaxPluginHelper.OpenModel(info.Data?.ToString() ?? "", SelFileItem.Path);
                return;
            }
            if (MaxPluginHelper.IsMaxRunning())
            {
                if (!MaxPluginHelper.IsPluginInstalled())
                {
                    // An empty tip is shown when Max is running without the plugin, and nothing is
                    // opened.
                    GlobalInfo.Tip.ShowCenterTip("");
                    return;
                }
                // The open is marshalled to the UI thread, since this method may be reached from a
                // worker thread.
                Execute.OnUIThread(() => OpenMaxInUIThread(info));
                return;
            }
            string strId = LLID.ToString();
            string savePath = GlobalData.DefaultDownloadPath;
            // Built from the drive letter of the default download path, the configured model
            // folder and the id, joined by empty strings. For a save path starting "D:" and id 42,
            // this gives "D" + ModelFolder + "42".
            string modelPath = string.Concat(new string[] { savePath.Substring(0, 1), "", MaxPluginHelper.Config.ModelFolder, "", strId });
            if (!Directory.Exists(modelPath))
            {
                // Falls back to ModelRootPath plus id. If that is also absent and the plugin is
                // installed, the cached copy under ModelSourcePath and CacheFolder is copied into
                // ModelRootPath before the search below.
                modelPath = string.Concat(MaxPluginHelper.ModelRootPath, "", strId);
                if (!Directory.Exists(modelPath) && MaxPluginHelper.IsPluginInstalled())
                {
                    KuCommonLibrary.CommonHelper.CopyFolder(string.Concat(MaxPluginHelper.ModelSourcePath, MaxPluginHelper.Config.CacheFolder, "", strId), MaxPluginHelper.ModelRootPath, true);
                }
            }
            // A folder that still does not exist yields an empty array. Otherwise only files that
            // IsMaxFile accepts count, and the first one returned is opened.
            var maxFiles = Directory.Exists(modelPath) ? Directory.GetFiles(modelPath).Where(e => MaxPluginHelper.IsMaxFile(e)).ToArray() : new string[0];
            if (!maxFiles.Any())
            {
                GlobalInfo.Tip.ShowCenterTip("");
                return;
            }
            MaxPluginHelper.OpenModel(info.Data?.ToString() ?? "", maxFiles[0]);
        }

        /// <summary>
        /// 011: the downloaded archive of a resource is being unpacked into path.
        /// </summary>
        public void Download_DoDecompress(int id, string path)
        {
            // Events for other resources are ignored; this panel only reflects its own LLID.
            if (id != LLID)
                return;
            IsDecompress = true;
            FilePaht = path;
        }

        /// <summary>
        /// 011: a resource's download finished; it is recorded as held and this panel shows it as downloaded.
        /// </summary>
        public void Download_DoDownloadComplete(DownloadManagement.BlockHelper.ServerDownloadFile file)
        {
            // The file is recorded before the id filter, so completions of every resource are
            // added to LleUtil, not just this panel's.
            LleUtil.Add(file);
            if (file.Id != LLID)
                return;
            IsUnDownload = false;
            DownState = DownLoadState.Complete;
            // Raised so the view redraws the progress area in its completed state.
            isNeedUpdateProgress = true;
        }

        /// <summary>
        /// 011: a resource's download failed; the reason is shown in place of the progress.
        /// </summary>
        public void Download_DoDownloadError(int id, string target, Exception e, string httpmsg)
        {
            if (id != LLID)
                return;
            DownState = DownLoadState.Error;
            // The HTTP message is preferred. Without one, the exception's message is used, and a
            // null exception leaves the text null.
            ProgressText = string.IsNullOrEmpty(httpmsg) ? e?.Message : httpmsg;
            isNeedUpdateProgress = true;
        }

        private void OpenMaxInUIThread(CommonModel info)
        {
            // Uses the selected item's path, the same as the remote branch of OpenMaxWithModel,
            // instead of searching a local model folder.
            MaxPluginHelper.OpenModel(info.Data?.ToString() ?? "", SelFileItem.Path);
        }
    }
}
