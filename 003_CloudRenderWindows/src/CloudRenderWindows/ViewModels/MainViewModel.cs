/*
 * The main window's view model: it holds the state the view binds to (render lines, company, ad,
 * ticket count and company flag), and each setter raises change notification through
 * Caliburn.Micro's Set. Both constructors register three named services on GlobalInfo.Service: one
 * opens a URL and two refresh the render task queues. Each handler does nothing unless this screen
 * is active. CanCloseAsync refuses to close while render work is queued. Once the screen does
 * close, OnDeactivateAsync cancels the render workers, kills the external render processes,
 * unregisters the services and asks for a client-state refresh.
 */
namespace CloudRenderWindows.ViewModels
{
    using Caliburn.Micro;
    using RalriLia.Shared.Model;
    using PelneZa;
    using CloudRenderWindows.Transfer;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    /// <summary>
    /// 主窗口
    /// </summary>
    [LiuYunKuMetadata((AppType)7)]
    public partial class MainViewModel : Screen, IApp
    {
        /// <summary>
        /// 主窗口选中项
        /// </summary>
        int mSelectIndex;
        /// <summary>
        /// 渲染任务
        /// </summary>
        RayRender rayRender;
        /// <summary>
        /// 审核任务
        /// </summary>
        LLTaskRender lltRender;

        /// <summary>
        /// 正在渲染的列表
        /// </summary>
        ObservableCollection<RenderLineResult> mRenderLines;
        /// <summary>
        /// 正在渲染的列表
        /// </summary>
        public ObservableCollection<RenderLineResult> RenderLines
        {
            get { return mRenderLines; }
            // Set assigns the field and raises PropertyChanged only when the new value differs
            // from the old one.
            set { Set(ref mRenderLines, value); }
        }

        #region 公司信息
        CompanyInfo mCompany;
        /// <summary>
        /// 公司对象
        /// </summary>
        public CompanyInfo Company
        {
            get { return mCompany; }
            set { Set(ref mCompany, value); }
        }

        /// <summary>
        /// 初始化公司数据
        /// </summary>
        #endregion

        #region 广告
        RenderAdResult mAdInfo;
        /// <summary>
        /// 广告数据
        /// </summary>
        public RenderAdResult AdInfo
        {
            get { return mAdInfo; }
            // The property name is passed as a literal here, so renaming the property also
            // requires changing this string.
            set { Set(ref mAdInfo, value, "AdInfo"); }
        }

        /// <summary>
        /// 初始化广告
        /// </summary>
        public async Task InitAd()
        {
            // Completes when GetRenderAd completes, and any exception from it surfaces to the
            // caller of InitAd.
            await GetRenderAd();
        }
        /// <summary>
        /// 广告点击事件
        /// </summary>
        public void AdClick()
        {
            // AdInfo must already be set before a click. If the network check on the link fails,
            // neither the click report nor the browser opening happens.
            if (!IPUtil.CheckNetwork(AdInfo.ad_link))
            {
                return;
            }

            // The click is reported with the ad id, the "RenderSmallAD" tag, 0 and the 3.x type
            // constant before the link is opened.
            LYKDocToolsHelper.RenderDataUpdateAsync(AdInfo.ad_id, "RenderSmallAD", 0, LYKDocToolsHelper.Type_3x);
            {
                // The browser service is resolved from the IoC container on each click, not held
                // in a field.
                var br = Caliburn.Micro.IoC.Get<IBrowserService>();
                br.Open(AdInfo.ad_link);
            }
        }
        #endregion

        #region 渲染券
        int mRenderTicketCount;
        /// <summary>
        /// 渲染券可用数量
        /// </summary>
        public int RenderTicketCount
        {
            get { return mRenderTicketCount; }
            set { Set(ref mRenderTicketCount, value); }
        }

        bool mIsCompany;
        /// <summary>
        /// 是否公司账号
        /// </summary>
        public bool IsCompany
        {
            get { return mIsCompany; }
            set { Set(ref mIsCompany, value); }
        }

        /// <summary>
        /// 初始化渲染券
        /// </summary>
        public async Task InitRenderTicket()
        {
        }
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public MainViewModel(int selectIndex)
        {
            // The activation call is not awaited, so Open can run before activation finishes. If
            // obj is not a string, url is null and is still passed to Open.
            GlobalInfo.Service.Register(new Service("MainOpenUrl", (obj) => {
                if (this.IsActive)
                {
                    ScreenExtensions.TryActivateAsync(this);
                    var url = obj as string;
                    var browserService = Caliburn.Micro.IoC.Get<IBrowserService>();
                    browserService.Open(url);
                }
            }));
            GlobalInfo.Service.Register(new Service(LRCliKeys.Render1TaskKey, (obj) => {
                if (this.IsActive == false)
                    return;

                // Render1VM must already exist whenever this key is invoked while the screen is
                // active.
                this.Render1VM.RefreshTaskQueue();
            }));

            // 3.x
            GlobalInfo.Service.Register(new Service(LRCliKeys.Render3xTaskKey, (obj) => {
                if (this.IsActive == false)
                    return;

                this.Render3xVM.RefreshTaskQueue();
            }));

            // Remembers the requested selected index; the parameterless constructor uses 0
            // instead.
            mSelectIndex = selectIndex;
        }

        /// <summary>
        /// 构造
        /// </summary>
        public MainViewModel()
        {
            // Repeats the same three registrations as the other constructor, so any change to them
            // must be made in both places.
            GlobalInfo.Service.Register(new Service("MainOpenUrl", (obj) => {
                if (this.IsActive)
                {
                    ScreenExtensions.TryActivateAsync(this);
                    var url = obj as string;
                    var browserService = Caliburn.Micro.IoC.Get<IBrowserService>();
                    browserService.Open(url);
                }
            }));
            GlobalInfo.Service.Register(new Service(LRCliKeys.Render1TaskKey, (obj) => {
                if (this.IsActive == false)
                    return;

                this.Render1VM.RefreshTaskQueue();
            }));

            // 3.x
            GlobalInfo.Service.Register(new Service(LRCliKeys.Render3xTaskKey, (obj) => {
                if (this.IsActive == false)
                    return;

                this.Render3xVM.RefreshTaskQueue();
            }));

            mSelectIndex = 0;
        }

        #endregion

        /// <summary>
        /// 视图加载完成
        /// </summary>
        protected override async void OnViewLoaded(object view)
        {
            // OnView runs only after the awaited Task.Run finishes. Because the UI synchronization
            // context is captured, it resumes on the UI thread.
            await Task.Run(() =>
            {

            });

            OnView(view);
        }

        #region 函数

        /// <summary>
        /// 激活活动
        /// </summary>
        public async void ShowActivity()
        {
            await Task.Run(() =>
            {

            });

            // As in OnViewLoaded, ShowActivityView runs after the awaited empty task, back on the
            // calling context.
            ShowActivityView();
        }

        /// <summary>
        /// 关闭时
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default)
        {
            // The busy check applies only once QCServiceConfig is set; without it, closing is
            // always allowed.
            if (PelneZa.Business.Render.RenderData.QCServiceConfig != null)
            {
                // Any item waiting in queue1 or queue3x, or any entry in RarTaskLst, shows a tip
                // and returns false, which cancels the close.
                if (PelneZa.Business.Render.RenderData.queue1.IsEmpty == false || PelneZa.Business.Render.RenderData.queue3x.IsEmpty == false || PelneZa.Business.Render.RenderData.RarTaskLst.Count > 0)
                {
                    // 取消关闭
                    GlobalInfo.Tip.ShowCenterTip("请先暂停渲染。");
                    return Task.FromResult(false);
                }
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// 视图释放
        /// </summary>
        /// <returns></returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Cleanup runs only when the screen is closing, not on a plain deactivation.
            if (close)
            {
                if (rayRender != null)
                {
                    // rayRender and lltRender may be null and are null-checked. LLTaskRender's
                    // static CloseStopTask runs only after its token is cancelled.
                    rayRender.tokenSource.Cancel();
                }
                if (lltRender != null)
                {
                    lltRender.tokenSource.Cancel();
                    CloudRenderWindows.Transfer.LLTaskRender.CloseStopTask();
                }
                // Render1VM and Render3xVM are used without a null check, so both must exist by
                // close time.
                Render1VM.tokenSource.Cancel();
                Render3xVM.tokenSource.Cancel();

                // Kills every process with either name, matched by name alone, so processes this
                // instance did not start are killed too.
                var piy = Process.GetProcessesByName("LYKRayRender");
                foreach (var p in piy)
                {
                    p.Kill();
                }

                var art = Process.GetProcessesByName("LYKRayRenderN");
                foreach (var p in art)
                {
                    p.Kill();
                }

                // Unregistering these keys drops the handlers that capture this instance, so later
                // invocations no longer reach it.
                GlobalInfo.Service.UnRegister("MainOpenUrl");
                GlobalInfo.Service.UnRegister(LRCliKeys.Render1TaskKey);

                // 3.x
                GlobalInfo.Service.UnRegister(LRCliKeys.Render3xTaskKey);

                // The refresh request is not awaited, so the base deactivation below runs without
                // waiting for it.
                GlobalInfo.Service.InvokeAsync("刷新客户端状态");
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion

        /// <summary>
        /// 刷新数据
        /// </summary>
        public async void RefreshData()
        {
            // The ticket count is copied from RenderData before the await, so the view updates at
            // once.
            RenderTicketCount = PelneZa.Business.Render.RenderData.QCUsableOddNumber;
            await Task.Run(() =>
            {

            });

            return;
        }

        #region 转换
        /// <summary>
        /// 打开转换工具
        /// </summary>
        public void Conversion()
        {
            // Outside VIP mode a tip is shown and no dialog opens.
            if (Global.IsInVipMode == false)
            {
                GlobalInfo.Tip.ShowCenterTip("VIP会员已过期, 请重新开通会员并绑定公司账号");
                return;
            }

            // The dialog is a fixed 450 by 320 window that cannot be resized. ShowDialogAsync is
            // not awaited, so Conversion returns as soon as the dialog is requested.
            Dictionary<string, object> winStyles = new Dictionary<string, object>();
            winStyles.Add("Height", 450);
            winStyles.Add("Width", 320);
            winStyles.Add("ResizeMode", ResizeMode.NoResize);
            winStyles.Add("Title", "渲染转换");
            GlobalInfo.WindowManager.ShowDialogAsync(new RenderConversionViewModel(), null, winStyles);
            return;
        }
        #endregion
    }
}
