/*
 * Downloads or incrementally updates the local image-search tool, starts its background service
 * and then syncs the signed-in account's searchable images into it, reporting each stage through
 * bound tip, prompt and progress properties. Show reuses an already open window or fetches the
 * latest version info and opens a new one, and loading the view starts RunTask, which runs
 * RunUpdateAsync on the thread pool. RunUpdateAsync chains UpdateSearchImageToolAsync, service
 * start and initialisation, and SyncSearchImagesAsync, stopping at the first failure with the
 * restart button shown. One CancellationTokenSource is shared by every stage and is polled rather
 * than passed, so closing the window (after confirmation) or a change of signed-in account stops
 * the work at the next check. The user and company captured in the constructor let
 * IsUseWindowError detect an account switch, and they also key the saved "sync interrupted" flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using PelneZa;
using LocalManagement.Apis;
using LocalManagement.Business;
using LocalManagement.Models.Api.SearchImage;
using LocalManagement.Utils.SearchImage;
using System.Xml.Linq;
using System.IO;
using System.Net;
using System.Windows;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using DownloadManagement;
using System.Threading;
using Caliburn.Micro;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    /// <summary>
    /// 更新一键查图工具模型
    /// </summary>
    public class SearchImageToolUpdateViewModel : ScreenEx
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="versionInfo">版本信息</param>
        /// <param name="dataType">数据类型</param>
        /// <param name="imagePath">图片路径</param>
        public SearchImageToolUpdateViewModel(SearchImageVersionInfo versionInfo, DataType dataType, string imagePath)
        {
            Title = "更新一键查图工具";

            // Kept as given; UpdateSearchImageToolAsync compares its version_id and file list
            // against the local install and never refreshes it.
            this.versionInfo = versionInfo;

            this.dataType = dataType;

            this.imagePath = imagePath;

            // 记录打开窗口时的企业和用户
            companyId = GlobalCache.IsCompanyUser ? GlobalCache.LoginCompany.CompanyId : 0;

            // These ids, with the company id above, are what IsUseWindowError compares against and
            // what builds the per-account sync-interruption config key.
            userId = GlobalCache.LoginUser.UserId;
        }

        #endregion

        #region 成员变量

        /// <summary>
        /// 操作提示信息
        /// </summary>
        private string warmPrompt;

        /// <summary>
        /// 进度条值
        /// </summary>
        private int progressBarValue;

        /// <summary>
        /// 是否显示重启下载按钮
        /// </summary>
        private bool isShowRestartBtn;

        #endregion

        #region 显示的属性

        /// <summary>
        /// 提示消息
        /// </summary>
        private string tipMsg;

        /// <summary>
        /// 提示消息
        /// </summary>
        public string TipMsg
        {
            get => tipMsg;
            set
            {
                // Set stores the value and raises change notification so the bound view refreshes;
                // the update task assigns these properties from a thread-pool thread.
                Set(ref tipMsg, value);
            }
        }

        /// <summary>
        /// 进度条值
        /// </summary>
        public int ProgressBarValue
        {
            get => progressBarValue;
            set
            {
                Set(ref progressBarValue, value);
            }
        }

        /// <summary>
        /// 是否显示重启下载按钮
        /// </summary>
        public bool IsShowRestartBtn
        {
            get => isShowRestartBtn;
            set
            {
                Set(ref isShowRestartBtn, value);
            }
        }

        /// <summary>
        /// 操作提示信息
        /// </summary>
        public string WarmPrompt
        {
            get => warmPrompt;
            set
            {
                Set(ref warmPrompt, value);
            }
        }

        #endregion

        #region 重写方法

        /// <summary>
        /// 视图加载完成后执行的命令
        /// </summary>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            // 如果不是第一次加载视图
            if (isFirstLoadView == false)
            {
                // A later load of the same view neither restarts the update nor re-resolves the
                // window.
                return;
            }

            // 获取视图所在的窗口对象
            if (view is UserControl userControl)
            {
                // The window is used as owner for the close confirmation dialog; it stays null if
                // the view is not a UserControl.
                window = userControl.GetVisualParent<Window>();
            }

            // 运行任务
            RunTask();
        }

        /// <summary>
        /// 运行任务
        /// </summary>
        public void RunTask()
        {
            // 创建取消任务对象
            cancellationTokenSource = new CancellationTokenSource();

            // 运行任务
            Task.Run(RunUpdateAsync, cancellationTokenSource.Token);
        }

        /// <summary>
        /// 判断是否可以关闭视图模型
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default)
        {
            // 如果登录账号已经变化
            if (IsUseWindowError())
            {
                // 返回默认关闭方式
                return base.CanCloseAsync(cancellationToken);
            }

            // 如果任务还没有结束，则提示用户是否关闭
            if (isTaskEnd == false)
            {
                // 标记正在显示关闭确认弹窗
                this.isShowingCloseDialog = true;

                // 如果用户不确定退出
                if (MessageService.Instance.ShowConfirm("当前操作正在执行中，确定要退出吗？", "提示", "确定", "取消", window) == false)
                {
                    this.isShowingCloseDialog = false;

                    return Task.FromResult(false);
                }

                // 取消任务
                this.cancellationTokenSource.Cancel();

                this.isShowingCloseDialog = false;
            }

            // 返回默认关闭方式
            return base.CanCloseAsync(cancellationToken);
        }

        #endregion

        #region 自定义方法

        /// <summary>
        /// 验证登录账号是否与打开窗口时不一致
        /// </summary>
        private bool IsUseWindowError()
        {
            // 如果当前没有登录用户
            if (GlobalCache.LoginUser == null)
            {
                // Having no signed-in user counts as an account change, so the window can close
                // without a prompt.
                return true;
            }

            // Same rule as the constructor: personal accounts use company id 0, so two personal
            // sessions of one user compare equal.
            int currentCompanyId = GlobalCache.IsCompanyUser ? GlobalCache.LoginCompany.CompanyId : 0;

            int currentUserId = GlobalCache.LoginUser.UserId;

            // 如果企业发生变化
            if (currentCompanyId != companyId)
            {
                return true;
            }

            // 如果用户发生变化
            return currentUserId != userId;
        }

        /// <summary>
        /// 联系客服
        /// </summary>
        public void ContactCustomerService()
        {
            // 联系客服
            GlobalCache.OpenBrowserUrl(GlobalCache.DownloadApp.sellerweburl, OpenBrowserType.OpenWhitSystemBrowser);
        }

        #endregion

        #region 异步方法

        /// <summary>
        /// 执行更新任务
        /// </summary>
        /// <returns></returns>
        private async Task RunUpdateAsync()
        {
            try
            {
                // Resetting the flags here lets the restart button run the whole sequence again on
                // the same view model.
                isTaskEnd = false;
                isShowingCloseDialog = false;

                TipMsg = "正在准备";
                WarmPrompt = "";
                IsShowRestartBtn = false;

                // 获取搜索图片服务实用类对象
                SearchImageServiceUtil serviceUtil = new SearchImageServiceUtil();

                // 若查图服务正在运行但数据库尚未初始化，则清空查图服务中的图片
                if (serviceUtil.IsRunSearchImageService() && new SearchImageDbUtil().IsDbInitialized() == false)
                {
                    // Empties the service when the local record database is not initialised, so
                    // the service never holds images the database does not know about and the sync
                    // below can re-add everything.
                    await serviceUtil.ClearAllImage();
                }

                TipMsg = "正在更新一键查图工具";
                WarmPrompt = "更新过程中请勿关闭窗口";
                ProgressBarValue = 0;

                // 下载更新一键查图工具
                if (await UpdateSearchImageToolAsync() == false)
                {
                    // A failed tool update leaves its own TipMsg set by
                    // UpdateSearchImageToolAsync; only the prompt is cleared.
                    WarmPrompt = "";
                    IsShowRestartBtn = true;
                    isTaskEnd = true;
                    return;
                }

                // Cancellation means the window is closing, so the method returns without touching
                // the UI state.
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                TipMsg = "正在启动查图服务";
                WarmPrompt = "首次启动可能需要较长时间，请耐心等待";
                ProgressBarValue = 0;

                // 运行搜索图片服务
                await serviceUtil.RunSearchImageService();

                // Fixed progress marks: 80 once the service process is started, 100 after InitLib
                // succeeds.
                ProgressBarValue = 80;

                // 等0.5秒
                await Task.Delay(500);

                // 若搜索图片服务初始化失败
                if (await serviceUtil.InitLib() == false)
                {
                    TipMsg = "云库客户端验证失败，请重启云库客户端重试";
                    WarmPrompt = "";
                    IsShowRestartBtn = true;

                    isTaskEnd = true;
                    return;
                }

                ProgressBarValue = 100;

                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                // 若查图服务没有运行起来
                if (serviceUtil.IsRunSearchImageService() == false)
                {
                    // The service can pass InitLib yet not be found running; the message
                    // attributes this to another client using the service.
                    TipMsg = "查图服务正在使用中，请关闭云库客户端，稍等3秒后再重试";
                    WarmPrompt = "";
                    IsShowRestartBtn = true;

                    isTaskEnd = true;
                    return;
                }

                TipMsg = "正在同步素材";
                WarmPrompt = "同步过程中请勿关闭窗口";
                ProgressBarValue = 0;

                // 同步查图素材
                if (await SyncSearchImagesAsync() == false)
                {
                    WarmPrompt = "";
                    IsShowRestartBtn = true;
                    isTaskEnd = true;
                    return;
                }

                ProgressBarValue = 100;

                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                TipMsg = "更新完成";
                WarmPrompt = "";

                // 等1秒
                await Task.Delay(1000);

                // Marked finished before closing so CanCloseAsync, invoked by TryCloseAsync,
                // closes without the "still running" confirmation.
                isTaskEnd = true;

                // 若正在显示关闭确认弹窗，则不再继续
                if (isShowingCloseDialog == false)
                {
                    // 关闭窗口
                    _ = TryCloseAsync();

                    // After closing, the search is opened with the data type and image path the
                    // window was created with.
                    MessageService.Instance.ShowMessage("一键查图工具更新完成", null);

                    // 打开查图
                    GlobalCache.SearchPicture(false, dataType, imagePath);
                }
            }
            catch (Exception ex)
            {
                // Any exception from any stage ends the task in the failed state with the restart
                // button shown.
                isTaskEnd = true;

                TipMsg = "更新失败，请重试";
                WarmPrompt = "";
                IsShowRestartBtn = true;

                LogHelper.Instance.Error("更新一键查图工具出错", ex);
            }
        }

        /// <summary>
        /// 下载更新一键查图工具
        /// </summary>
        /// <returns></returns>
        private async Task<bool> UpdateSearchImageToolAsync()
        {
            // 获取版本信息
            SearchImageVersionInfo info = versionInfo;

            // 查图工具本地文件夹
            string sourceFileFolder = GlobalCache.SearchImageDir;

            // 查图可执行文件
            string sourceFilePath = GlobalCache.SearchImageExe;

            // 若查图工具已经存在，则只更新有变化的文件
            if (Directory.Exists(sourceFileFolder) && Directory.GetFiles(sourceFileFolder, "*.exe", SearchOption.TopDirectoryOnly).Any())
            {
                // An install counts as existing when the tool folder has at least one .exe at its
                // top level; the version record is read from the local plugin config.
                XElement element = await GlobalCache.LocalPluginConfig.GetElementAsync("searchimageexe");

                // 若本地没有版本记录
                if (element == null)
                {
                    // With no version record, the existing files are kept as they are and version
                    // 0 is recorded, so a later run with a different server version_id takes the
                    // per-file update path.
                    XElement newElement = new XElement("searchimageexe");
                    newElement.SetAttributeValue("version_id", 0);
                    newElement.SetAttributeValue("version_name", "未知");

                    GlobalCache.LocalPluginConfig.SetElement(newElement);

                    return true;
                }

                // 若版本没有变化
                string localVersionId = element.Attribute("version_id")?.Value;
                // Equal version ids mean the install is current and nothing is downloaded.
                if ((localVersionId != info.version_id.ToString()) == false)
                {
                    return true;
                }

                TipMsg = "正在更新文件";

                // 获取文件的基础地址
                string fileName = Path.GetFileName(info.file_url);
                string baseUrl = info.file_url;
                if (fileName != null)
                {
                    baseUrl = info.file_url.Replace(fileName, "");
                }

                // Total bytes of every listed file; progress is bytes handled so far over this
                // total.
                long totalSize = info.file_list.Select(t => t.file_size).Sum();

                long speedFilesize = 0;

                int failedCount = 0;

                foreach (SearchImageVersionFileInfo fileInfo in info.file_list)
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }

                    bool isNeedDownload = true;

                    string filePath = Path.Combine(sourceFileFolder, fileInfo.file_url.Replace(baseUrl ?? "", "").TrimStart('/'));

                    // 若文件路径不在查图工具目录内，则不下载
                    if (IsPathInFolder(filePath, sourceFileFolder) == false)
                    {
                        // A relative URL such as "../x.dll" can resolve outside the tool folder;
                        // such files are counted as failed and never written.
                        LogHelper.Instance.Warn("文件路径不在查图工具目录内，URL地址：" + fileInfo.file_url, null);
                        failedCount++;
                        // Skipped and failed files still add their size so the progress bar can
                        // reach 100.
                        speedFilesize += fileInfo.file_size;
                        continue;
                    }

                    // 若文件已经存在，则校验文件
                    if (File.Exists(filePath))
                    {
                        // A file whose MD5 matches the listed hash is kept; any mismatch deletes
                        // it so it is downloaded again.
                        if (fileInfo.file_md5 == FileUtil.GetFileMd5(filePath))
                        {
                            isNeedDownload = false;
                        }
                        else
                        {
                            // 删除本地文件，重新下载
                            FileUtil.DeleteFile(filePath, false, false);
                        }
                    }

                    if (isNeedDownload)
                    {
                        TipMsg = "正在下载：" + Path.GetFileName(fileInfo.file_url) + "...";

                        // speedFilesize is passed by value, so DownloadFile only uses it as a
                        // starting offset for progress; the running total advances by file_size
                        // below.
                        if (DownloadFile(fileInfo.file_url, filePath, speedFilesize, totalSize) == false)
                        {
                            failedCount++;
                        }
                        else if (string.IsNullOrEmpty(fileInfo.file_md5) == false && fileInfo.file_md5 != FileUtil.GetFileMd5(filePath))
                        {
                            // 校验失败，删除下载的文件
                            LogHelper.Instance.Warn("文件校验失败，URL地址：" + fileInfo.file_url, null);
                            FileUtil.DeleteFile(filePath, false, false);
                            failedCount++;
                        }
                    }

                    speedFilesize += fileInfo.file_size;
                    // Example: after 3 MB of a 10 MB file list, progress is round(0.3 × 100) = 30.
                    ProgressBarValue = (int)Math.Round(speedFilesize * 1.0 / totalSize * 100.0);
                }

                // The new version is recorded only when the loop finished uncancelled with no
                // failures, so a partial update is retried on the next run.
                if (cancellationTokenSource.IsCancellationRequested || failedCount != 0)
                {
                    if (failedCount != 0)
                    {
                        TipMsg = "下载失败";
                    }

                    // In this branch the result is true only when cancelled, letting
                    // RunUpdateAsync end silently through its own cancellation check; any failed
                    // file returns false.
                    return cancellationTokenSource.IsCancellationRequested || failedCount == 0;
                }

                // 更新本地版本记录
                XElement versionElement = new XElement("searchimageexe");
                versionElement.SetAttributeValue("version_id", info.version_id);
                versionElement.SetAttributeValue("version_name", info.version_name);

                GlobalCache.LocalPluginConfig.SetElement(versionElement);

                return true;
            }

            // No installed tool: the full package is downloaded to the temp folder and extracted.
            TipMsg = "正在更新一键查图工具";

            // 下载完整的查图工具压缩包
            string zipFilePath = Path.Combine(Path.GetTempPath(), "searchimage_" + Path.GetFileName(info.file_url));

            // Progress here runs from offset 0 over the package's declared size.
            if (DownloadFile(info.file_url, zipFilePath, 0, info.file_size) == false)
            {
                TipMsg = "下载失败";
                return false;
            }

            // 若文件不完整
            FileInfo zipFileInfo = new FileInfo(zipFilePath);
            // A missing file or a length different from the declared file_size counts as a failed
            // download, which also catches a transfer stopped by cancellation.
            if (zipFileInfo.Exists == false || zipFileInfo.Length != info.file_size)
            {
                TipMsg = "下载失败";
                return false;
            }

            TipMsg = "正在解压";

            // Creates the tool folder before extraction; an existing folder is left as it is.
            Directory.CreateDirectory(sourceFileFolder);

            if (ZipUtil.UnZip(zipFilePath, sourceFileFolder, false) == false)
            {
                TipMsg = "解压失败，请重试";
                return false;
            }

            // 若查图可执行文件不存在
            if (File.Exists(sourceFilePath) == false)
            {
                // The package is accepted only if extraction produced the tool executable at the
                // expected path.
                TipMsg = "查图工具文件不完整，请重试";
                return false;
            }

            // 更新本地版本记录
            XElement element2 = new XElement("searchimageexe");
            element2.SetAttributeValue("version_id", info.version_id);
            element2.SetAttributeValue("version_name", info.version_name);

            GlobalCache.LocalPluginConfig.SetElement(element2);

            // 删除压缩包
            FileUtil.DeleteFile(zipFilePath, false, false);

            return true;
        }

        /// <summary>
        /// 同步查图素材
        /// </summary>
        /// <returns></returns>
        private async Task<bool> SyncSearchImagesAsync()
        {
            try
            {
                // 若没有登录用户
                if (GlobalCache.LoginUser == null)
                {
                    // With no signed-in user there is nothing to sync, which counts as success.
                    return true;
                }

                // 若是企业用户但没有企业信息
                if (GlobalCache.IsCompanyUser && GlobalCache.LoginCompany == null)
                {
                    return true;
                }

                // Short pause before syncing, after the service was started and initialised.
                await Task.Delay(500);

                int currentUserId = GlobalCache.LoginUser.UserId;

                int currentCompanyId = GlobalCache.IsCompanyUser ? GlobalCache.LoginCompany.CompanyId : 0;

                SearchImageDbUtil dbUtil = new SearchImageDbUtil();

                SearchImageServiceUtil serviceUtil = new SearchImageServiceUtil();

                // Server time taken once before syncing; every record added in this run stores it
                // as its sync time.
                long syncTime = GlobalCache.ServerTimeInfo.Timestamp;

                // 我的添加服务接口
                IMyAddApi myAddApi = LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi();

                // 资源来源列表
                List<int> resSources = new List<int>();
                resSources.Add(1);
                resSources.Add(2);

                // Each source owns an equal share of the bar: with two sources, 0.5 each.
                double sourceRate = 1d / resSources.Count;

                // 添加结果列表
                List<bool> addResults = new List<bool>();

                // 同步中断标记的配置名称
                string configKey = string.Format("searchimage_sync_{0}_{1}", userId, companyId);

                XElement configElement = GlobalCache.LocalPluginConfig.GetElement(configKey);
                // A missing element yields a null value, which Convert.ToBoolean turns into false.
                bool isInterrupted = Convert.ToBoolean(configElement?.Value);

                foreach (int resSource in resSources)
                {
                    PullResParamInfo param = new PullResParamInfo();
                    param.ResSource = resSource;

                    // 获取本地已有的记录
                    List<LocalSearchImageInfo> records = await dbUtil.GetRecordList(resSource);

                    if (records.Any())
                    {
                        // The sync time of the last local record returned for this source becomes
                        // the server's starting point, so only newer items are pulled.
                        param.LastSyncTime = records.Last().SyncTime;
                    }

                    // 若上次同步被中断，则从头同步
                    if (isInterrupted)
                    {
                        // After an interrupted run the whole list is pulled again from "0";
                        // already stored items are then skipped by the key check below.
                        param.LastSyncTime = "0";
                    }

                    // Keys combine record id, user id, company id and source, so the same item
                    // synced under another account is not treated as present.
                    List<string> recordKeys = records.Select(t => string.Format("{0}_{1}_{2}_{3}", t.RecordId, t.UserId, t.CompanyId, t.ResSource)).ToList();

                    int index = 0;

                    while (true)
                    {
                        SearchImageApiInfoResult result = await myAddApi.GetSearchImageRelListAsync(param);
                        // A null result or an empty page ends paging for this source.
                        if (result == null || result.list.Any() == false)
                        {
                            break;
                        }

                        List<SearchImageApiInfo> list = result.list;

                        int total = result.total;

                        foreach (SearchImageApiInfo item in list)
                        {
                            index++;

                            // 若登录账号已经变化
                            if (IsUseWindowError())
                            {
                                // An account switch mid-sync marks the run as interrupted for the
                                // original account, cancels the shared token and leaves this page.
                                GlobalCache.LocalPluginConfig.SetElement(new XElement(configKey, true));

                                cancellationTokenSource.Cancel();
                                break;
                            }

                            if (cancellationTokenSource.IsCancellationRequested)
                            {
                                // A cancel from closing the window also stores the interrupted
                                // flag before leaving the page.
                                GlobalCache.LocalPluginConfig.SetElement(new XElement(configKey, true));
                                break;
                            }

                            // 若已经同步过
                            if (recordKeys.Contains(string.Format("{0}_{1}_{2}_{3}", item.ll_id, currentUserId, currentCompanyId, resSource)))
                            {
                                continue;
                            }

                            string imageUrl = item.res_img_flow;

                            // Images are cached locally first; an already valid cached image is
                            // reused without downloading.
                            string cachePath = GlobalCache.GetCacheImageUrl(false, imageUrl, "searchimage", false);

                            bool isImageReady = false;

                            if (ImageUtil.IsImageFile(cachePath, true))
                            {
                                isImageReady = true;
                            }
                            else
                            {
                                // Source 1 images are fetched with the blocking download call,
                                // other sources with the async one.
                                if (item.res_source == 1)
                                {
                                    DownloadUtil.DownloadFile(imageUrl, cachePath);
                                }
                                else
                                {
                                    await DownloadUtil.DownloadFileAsync(imageUrl, cachePath);
                                }

                                if (ImageUtil.IsImageFile(cachePath, true))
                                {
                                    isImageReady = true;
                                }
                                else
                                {
                                    // A failed download is only logged; the item is skipped and
                                    // adds nothing to addResults.
                                    LogHelper.Instance.Warn("下载图片失败，地址：" + imageUrl + "，保存路径：" + cachePath, null);
                                }
                            }

                            if (isImageReady)
                            {
                                // 添加到查图服务
                                bool isAdded = serviceUtil.AddImage((DataType)item.res_type, item.ll_id, cachePath, resSource == 2);

                                if (isAdded)
                                {
                                    // A local record is written only after the service accepted
                                    // the image; a failed database write is logged but the image
                                    // stays added.
                                    LocalSearchImageInfo record = new LocalSearchImageInfo();
                                    record.RecordId = item.ll_id;
                                    record.ResSource = item.res_source;
                                    record.SyncTime = syncTime.ToString();
                                    record.UserId = currentUserId;
                                    record.CompanyId = currentCompanyId;

                                    if (await dbUtil.AddRecord(record) == false)
                                    {
                                        LogHelper.Instance.Warn(string.Format("添加查图记录失败，ID：{0}", item.ll_id), null);
                                    }
                                }

                                addResults.Add(isAdded);
                            }

                            // Example: item 50 of 200 in the second source gives round(0.25, 2) ×
                            // 100 × 0.5 = 12.5, plus 1 × 100 × 0.5 = 50, and Math.Floor makes the
                            // bar 62.
                            double pageProgress = Math.Round(index * 1d / total, 2) * 100d * sourceRate;
                            double sourceProgress = resSources.IndexOf(resSource) * 100 * sourceRate;
                            ProgressBarValue = (int)Math.Floor(pageProgress + sourceProgress);

                            if (resSource != 1)
                            {
                                // Sources other than 1 use the second label text; both show index
                                // over total.
                                TipMsg = string.Format("正在同步本地素材 {0}/{1}", index, total);
                            }
                            else
                            {
                                TipMsg = string.Format("正在同步素材 {0}/{1}", index, total);
                            }
                        }

                        // 若已经是最后一页
                        if (list.Count < param.PageCount)
                        {
                            break;
                        }

                        param.PageIndex++;

                        // Checked after the page so that an account switch or close that broke the
                        // item loop also ends paging.
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            break;
                        }
                    }

                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                }

                // 若任务被取消，则结束查图服务
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    // On cancellation the search service is stopped and success is returned, so
                    // RunUpdateAsync ends through its own cancellation check instead of showing an
                    // error.
                    serviceUtil.KillSearchImageService();
                    return true;
                }

                // 若全部添加失败
                if (addResults.Any() && addResults.All(t => !t))
                {
                    TipMsg = "素材同步失败，请重试";
                    return false;
                }

                // 清除中断标记
                if (GlobalCache.LocalPluginConfig.GetElement(configKey) != null)
                {
                    // The flag is reset only if one was saved before, so accounts that were never
                    // interrupted get no config entry.
                    GlobalCache.LocalPluginConfig.SetElement(new XElement(configKey, false));
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including from the API or database calls, fails the sync with a
                // retry message.
                TipMsg = "同步素材出错，请重试";

                LogHelper.Instance.Error("同步查图素材出错", ex);

                return false;
            }
        }

        #endregion

        #region 下载方法

        /// <summary>
        /// 判断路径是否位于指定目录内
        /// </summary>
        private static bool IsPathInFolder(string path, string folder)
        {
            // Both paths are made absolute and the folder gets a trailing separator, so
            // "C:\tool2\a.dll" does not match folder "C:\tool"; an empty folder means the current
            // directory, and the comparison ignores case.
            string fullFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <param name="destPath"></param>
        private bool DownloadFile(string requestUrl, string destPath, long speedFilesize, long totalSize)
        {
            try
            {
                // 删除已经存在的文件
                if (File.Exists(destPath))
                {
                    // Any old file at the target is removed before the download starts.
                    File.Delete(destPath);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(destPath));

                // 设置参数
                HttpWebRequest request = WebRequest.Create(requestUrl) as HttpWebRequest;
                if (request == null)
                {
                    // WebRequest.Create yields a non-HTTP request for other URL schemes, which is
                    // treated as a failed download.
                    return false;
                }

                request.Method = "GET";
                request.ProtocolVersion = new Version(1, 1);

                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                if (response == null)
                {
                    return false;
                }

                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }

                Stream responseStream = response.GetResponseStream();
                if (responseStream == null)
                {
                    return false;
                }

                FileStream stream = new FileStream(destPath, FileMode.Create);

                // Copies in 1 MiB chunks, updating progress after each chunk.
                byte[] buffer = new byte[1048576];

                int size = responseStream.Read(buffer, 0, buffer.Length);

                while (size > 0)
                {
                    stream.Write(buffer, 0, size);

                    speedFilesize += size;
                    // Example: offset 3 MB, total 10 MB, 1 MB read so far gives round(0.4 × 100) =
                    // 40.
                    ProgressBarValue = (int)Math.Round(speedFilesize * 1.0 / totalSize * 100.0);

                    size = responseStream.Read(buffer, 0, buffer.Length);

                    // Checked after each read, so a cancel stops the copy within one chunk and
                    // leaves the partial file in place.
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                }

                stream.Close();
                responseStream.Close();
                response.Close();

                if (cancellationTokenSource.IsCancellationRequested)
                {
                    // A cancelled copy reports failure even though the streams closed normally.
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Warn("下载文件出错，URL地址：" + requestUrl, ex);
                // Network and file errors are logged as warnings and reported as a failed
                // download; the caller decides whether to continue.
                return false;
            }
        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 打开更新一键查图工具窗口
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="imagePath">图片地址路径</param>
        /// <returns></returns>
        public static async Task Show(DataType dataType, string imagePath)
        {
            // 查询工具是否是正在运行的窗体
            Tuple<System.Windows.Window, SearchImageToolUpdateViewModel> winInfo = WindowUtil.GetWindowDataContext<SearchImageToolUpdateViewModel>();
            // Only one update window at a time: an open one is restored if minimised and brought
            // to front instead of opening another.
            if (winInfo != null)
            {
                System.Windows.Window window = winInfo.Item1;

                // 获取窗口对象
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }

                // 显示窗口
                window.Activate();

                return;
            }

            // 获取最新的版本信息
            WebResult<SearchImageVersionInfo> result = await PersonalApi.GetSearchImageExeVersionAsync();
            if (result == null || result.IsOk == false)
            {
                // Without version info no window is opened; the failure is only logged.
                LogHelper.Instance.Error("获取更新一键查图失败，失败原因：" + result?.msg, null);
                return;
            }

            // 参数对象
            var parameters = new Dictionary<string, object>()
            {
                [CaliburnExtensions.WindowWidth] = 220,
                [CaliburnExtensions.WindowHeight] = 480,
                [CaliburnExtensions.Title] = "更新一键查图工具",
                [CaliburnExtensions.HideDefaultMinBtn] = true,
                [CaliburnExtensions.Owner] = null,
                [CaliburnExtensions.WindowStartupLocation] = WindowStartupLocation.CenterScreen,
                [CaliburnExtensions.IconUrl] = "/Resources/Images/logo.png",
            };

            // 创建更新一键查图工具窗口视图模型
            SearchImageToolUpdateViewModel viewModel = new SearchImageToolUpdateViewModel(result.data, dataType, imagePath);

            //  显示标准窗口
            await IoC.Get<IWindowManager>().ShowWindowAsync(viewModel, null, parameters);
        }

        #endregion

        /// <summary>
        /// 打开窗口时的企业id
        /// </summary>
        private int companyId;

        /// <summary>
        /// 打开窗口时的用户id
        /// </summary>
        private int userId;

        /// <summary>
        /// 数据类型
        /// </summary>
        private readonly PelneZa.DataType dataType;

        /// <summary>
        /// 图片路径
        /// </summary>
        private readonly string imagePath;

        /// <summary>
        /// 版本信息
        /// </summary>
        private readonly LocalManagement.Models.Api.SearchImage.SearchImageVersionInfo versionInfo;

        /// <summary>
        /// 任务取消对象
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// 任务是否已经结束
        /// </summary>
        private bool isTaskEnd;

        /// <summary>
        /// 视图所在窗口
        /// </summary>
        private System.Windows.Window window;

        /// <summary>
        /// 是否正在显示关闭确认弹窗
        /// </summary>
        private bool isShowingCloseDialog;
    }
}
