/*
 * Wraps one panorama record as a bindable list item and drives its upload, server-side composition
 * and later edits. Upload sends Renders through the API, reports progress through UploadProperty,
 * and on success stores the new id and calls PollComposition, which asks the server for the result
 * and copies the returned detail into Model. Each edit action first checks HasModifyPermission,
 * then calls the API with a one-element id list, and undoes the changed flag when the call returns
 * null or a status other than 1. Consuming is a seconds counter shared by the polling loop and
 * StartConsumingTimer. Model and Renders use plain setters, so replacing them raises no change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Panorama.ViewModels
{
    /// <summary>
    /// Most properties go through Caliburn.Micro's Set, which stores the value and raises
    /// PropertyChanged only when it differs from the old one, so the view refreshes on real
    /// changes.
    /// </summary>
    public class PanoramaViewModel : Caliburn.Micro.PropertyChangedBase
    {
        /// <summary>
        /// Backing field for Model. Both constructors assign it before anything reads it, because
        /// Rendering and HasModifyPermission dereference Model without a null check.
        /// </summary>
        Models.PanoramaData data;
        /// <summary>
        /// 待上传的资源
        /// </summary>
        List<Models.PanoramaDataImage> renders;

        /// <summary>
        /// 企业模式
        /// </summary>
        bool enterpriseMode;
        /// <summary>
        /// 选中状态
        /// </summary>
        bool selected;
        /// <summary>
        /// 显示状态
        /// </summary>
        bool display;
        /// <summary>
        /// 上传状态
        /// </summary>
        bool uploading;
        /// <summary>
        /// 缩略图合集
        /// </summary>
        ObservableCollection<string> thumbnailCollections;
        /// <summary>
        /// 进度状态
        /// </summary>
        double progressValue;
        /// <summary>
        /// 进度内容
        /// </summary>
        string progressConent;
        /// <summary>
        /// 处理进度
        /// </summary>
        int consuming;
        /// <summary>
        /// 是否上传失败
        /// </summary>
        bool uploadedError;
        /// <summary>
        /// 错误信息
        /// </summary>
        string errorMessage;

        /// <summary>
        /// Plain accessor with no notification. Edits to fields inside the model reach the view
        /// only if PanoramaData notifies on its own.
        /// </summary>
        public Models.PanoramaData Model
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Must be filled before Upload is called, because Upload passes this list unchanged to
        /// PanoramaUpload.
        /// </summary>
        public List<Models.PanoramaDataImage> Renders
        {
            get { return renders; }
            set { renders = value; }
        }

        /// <summary>
        /// Read once in the constructors from the VisitUserList permission. PulishToPrivate uses it
        /// to choose which failure tip to show.
        /// </summary>
        public bool EnterpriseMode
        {
            get { return enterpriseMode; }
            set { this.Set(ref enterpriseMode,value, nameof(EnterpriseMode)); }
        }
        public bool Selected
        {
            get { return selected; }
            set { this.Set(ref selected,value,nameof(Selected)); }
        }
        public bool Display
        {
            get { return display; }
            set { this.Set(ref display,value,nameof(Display)); }
        }
        public bool Uploading
        {
            get { return uploading; }
            set { this.Set(ref uploading,value,nameof(Uploading)); }
        }
        public ObservableCollection<string> ThumbnailCollections
        {
            get { return thumbnailCollections; }
            set { this.Set(ref thumbnailCollections,value,nameof(ThumbnailCollections)); }
        }
        /// <summary>
        /// Written only by UploadProperty, on the scale where 100 means done.
        /// </summary>
        public double ProgressValue
        {
            get {return progressValue ; }
            set { this.Set(ref progressValue,value,nameof(ProgressValue)); }
        }
        public string ProgressConent
        {
            get { return progressConent; }
            set { this.Set(ref progressConent,value,nameof(ProgressConent)); }
        }
        /// <summary>
        /// Advanced by one per waited second, both by PollComposition and by StartConsumingTimer.
        /// Polling stops once it reaches 30.
        /// </summary>
        public int Consuming
        {
            get { return consuming; }
            set { this.Set(ref consuming,value,nameof(Consuming)); }
        }
        /// <summary>
        /// Set to true together with ErrorMessage when Upload ends without a status of 1.
        /// </summary>
        public bool UploadedError
        {
            get { return uploadedError; }
            set { this.Set(ref uploadedError,value,nameof(UploadedError)); }
        }
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { this.Set(ref errorMessage,value,nameof(ErrorMessage)); }
        }
        

        /// <summary>
        /// Place of the item in the list it was loaded into.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// True while the item is being uploaded or composited on the server.
        /// </summary>
        public bool Rendering => this.Uploading || this.Model.CompositionState == Models.PanoramaComposition.Compositing;

        /// <summary>
        /// An item still being made takes no part in batch selection.
        /// </summary>
        public bool Live => this.Rendering;

        /// <summary>
        /// Raised when the item is marked on the server (ignored), so the list reloads.
        /// </summary>
        public event EventHandler _MarkedChanged;

        /// <summary>
        /// Builds an item around an empty PanoramaData, so Model is never null. Unlike the other
        /// constructor, it loads no thumbnails, starts no timer and changes no states.
        /// </summary>
        public PanoramaViewModel()
        {
            this.Display = true;
            this.ThumbnailCollections = new ObservableCollection<string>();
            this.ProgressConent = "正在上传...";
            this.ErrorMessage = string.Empty;
            this.Model = new Models.PanoramaData();
            // Later permission changes do not update this, because it is evaluated only here.
            this.EnterpriseMode = PelneZa.GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.VisitUserList);
        }

        /// <summary>
        /// The order of the steps matters. Failed images override the loaded composition state
        /// before that state decides whether the timer starts.
        /// </summary>
        public PanoramaViewModel(Models.PanoramaData data)
        {
            this.Display = true;
            this.ThumbnailCollections = new ObservableCollection<string>();
            this.ProgressConent = "正在上传...";
            this.ErrorMessage = string.Empty;
            this.Model = data;
            this.EnterpriseMode = PelneZa.GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.VisitUserList);
            // The ?. makes a null FailImages list count as no failures. One or more failed images
            // replace whatever state was loaded with PartiallyFailed.
            if (this.Model.FailImages?.Count > 0)
            {
                this.Model.CompositionState = Models.PanoramaComposition.PartiallyFailed;
            }
            // This reads data, which is the same object as Model. An item loaded as Compositing
            // with one failed image was already switched to PartiallyFailed above, so no timer
            // starts. An item still compositing only counts seconds here and is not polled.
            if (data.CompositionState == Models.PanoramaComposition.Compositing)
            {
                this.StartConsumingTimer();
            }
            // An item that is approved or under audit shows as published to official, whatever
            // flag was loaded.
            if (data.AuditState == Models.PanoramaAudit.Approved || data.AuditState == Models.PanoramaAudit.UnderAudit)
            {
                this.Model.PublishOfficial = true;
            }
            // Filling happens asynchronously, so ThumbnailCollections is still empty when the
            // constructor returns.
            this.LoadThumbnails();
        }

        /// <summary>
        /// 加载缩略图
        /// </summary>
        private async void LoadThumbnails()
        {
            // Queues DispatchThumbnails on a thread-pool thread without awaiting it, so
            // LoadThumbnails returns at once.
            Task.Run(new Action(this.DispatchThumbnails));
        }

        private void DispatchThumbnails()
        {
            // Dispatcher.Invoke runs FillThumbnails on the WPF UI thread and blocks the pool
            // thread until it finishes.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(this.FillThumbnails));
        }

        private void FillThumbnails()
        {
            // Paths are added one at a time, so a bound view can show each thumbnail as it
            // arrives.
            foreach (string image in this.Model.PanoramaImages)
            {
                // The caller is already on the dispatcher thread, so Invoke runs this delegate
                // directly.
                System.Windows.Application.Current.Dispatcher.Invoke(() => this.ThumbnailCollections.Add(image));
            }
        }

        /// <summary>
        /// 上传资源
        /// </summary>
        public async void Upload()
        {
            // Uploading makes Rendering true while the files go up.
            this.Uploading = true;
            // UploadProperty is handed over as the progress callback. The other arguments are the
            // name, the type, Renders and both publish flags, passed as they stand.
            var result = await Panorama.API.Implements.GetAPI().PanoramaUpload(this.Model.Name, this.Model.Type, this.Renders, this.Model.PublishOfficial, this.Model.PublishPrivate, 2, this.UploadProperty);
            // A null result is reported as missing permission to start the upload service, not as
            // a network error.
            if (result == null)
            {
                this.Uploading = false;
                this.UploadedError = true;
                this.ErrorMessage = "没有权限启动上传服务，请及时联系管理员。";
                return;
            }
            // Any status other than 1 counts as failure, and the server's msg is appended to the
            // shown error.
            if (result.status != 1)
            {
                this.Uploading = false;
                this.UploadedError = true;
                this.ErrorMessage = "上传失败：" + result.msg;
                return;
            }
            // result.data is turned back into JSON text and read into an anonymous shape that
            // holds only vr_id. For example, {"vr_id":57} gives Id 57; if vr_id is absent, Id
            // becomes 0.
            var data = Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(result.data.ToString(), new { vr_id=0});
            this.Model.Id = data.vr_id;
            // The state is set to Compositing before Uploading is cleared, so Rendering stays true
            // with no gap.
            this.Model.CompositionState = Models.PanoramaComposition.Compositing;
            // PollComposition only queues its loop on the UI thread and returns, so Uploading goes
            // false while polling continues.
            this.PollComposition();
            this.Uploading = false;
        }

        /// <summary>
        /// 进度进展
        /// </summary>
        /// <param name="progress">progress</param>
        /// <param name="index">index</param>
        /// <param name="count">count</param>
        private void UploadProperty(double progress,int index,int count)
        {
            // The progress value is stored first, so the check below compares the new value.
            ProgressValue = progress;
            // Example: index 3, count 3 and progress 100 show the near-done text. Index 2 with
            // count 3 shows "正在上传 2/3".
            if (count == index && ProgressValue == 100)
            {
                this.ProgressConent = "即将完成 ...";
                return;
            }
            this.ProgressConent = $"正在上传 {index}/{count}";
        }

        /// <summary>
        /// 获取合成状态
        /// </summary>
        private void PollComposition()
        {
            // Polls until the server reports success (1) or failure (2). Any other status (0
            // pending, -1 no answer) waits a second and advances Consuming, so 30 such answers
            // give about 30 seconds of polling.
            Caliburn.Micro.Execute.OnUIThreadAsync(async () =>
            {
                // Consuming is not reset before the loop, so any earlier count shortens the
                // budget. Starting from 0, at most 30 non-final answers are waited on.
                while (this.Consuming < 30)
                {
                    var status = await Panorama.API.Implements.GetAPI().PanoramaCheckCompositing(this.Model.Id);
                    if (status != 1 && status != 2)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                        this.Consuming = this.Consuming + 1;
                    }
                    else if (status == 1)
                    {
                        var detail = await Panorama.API.Implements.GetAPI().PanoramaDetail(this.Model.Id);
                        // The server already reported success, so the state still becomes
                        // Succeeded. The detail fields keep their old values and the user is asked
                        // to refresh.
                        if (detail == null)
                        {
                            PelneZa.GlobalInfo.Tip.ShowCenterTip("错误未知，请刷新重试");
                            this.Model.CompositionState = Models.PanoramaComposition.Succeeded;
                            return;
                        }
                        // Copies the fields into the existing Model object, so bindings to Model
                        // stay attached. Thumbnails are not reloaded on this path.
                        this.Model.Views = detail.Views;
                        this.Model.Time = detail.Time;
                        this.Model.AuditState = detail.AuditState;
                        this.Model.PublishPrivate = detail.PublishPrivate;
                        this.Model.PhoneDisplay = detail.PhoneDisplay;
                        this.Model.ViewUrl = detail.ViewUrl;
                        this.Model.EditUrl = detail.EditUrl;
                        this.Model.ShareUrl = detail.ShareUrl;
                        this.Model.BurnShareUrl = detail.BurnShareUrl;
                        this.Model.BurnTime = detail.BurnTime;
                        // The state is set after the fields are copied, so anything reacting to it
                        // sees the new URLs.
                        this.Model.CompositionState = Models.PanoramaComposition.Succeeded;
                        return;
                    }
                    else if (status == 2)
                    {
                        this.Model.CompositionState = Models.PanoramaComposition.Failed;
                        return;
                    }
                }
                // Reached only when Consuming hits 30 with no final answer. The state stays
                // Compositing, and from then on seconds are only counted, with no more polling.
                this.StartConsumingTimer();
            });
        }

        /// <summary>
        /// 计时处理进度
        /// </summary>
        private void StartConsumingTimer()
        {
            // Runs on the UI thread and has no exit. Each tick raises PropertyChanged for
            // Consuming. Every call starts its own loop, so two calls advance the counter by two
            // each second.
            Caliburn.Micro.Execute.OnUIThreadAsync(async () =>
            {
                while (true)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    this.Consuming = this.Consuming + 1;
                }
            });
        }

        /// <summary>
        /// 跳转到网页
        /// </summary>
        public void ToWeb(string url)
        {
            // The browser service is resolved from the Caliburn.Micro IoC container on every call.
            Caliburn.Micro.IoC.Get<PelneZa.IBrowserService>().Open(url, null);
        }

        /// <summary>
        /// 跳转到全景主页<see cref="PelneZa.ApiAddress.VR"/>
        /// </summary>
        public void ToPanoramaPage()
        {
            // The URL is the VR address with the Spaces path appended.
            Caliburn.Micro.IoC.Get<PelneZa.IBrowserService>().Open($"{PelneZa.ApiAddress.VR}{PelneZa.ApiAddress.Spaces}", null);
        }

        /// <summary>
        /// 跳转到所有者页面
        /// </summary>
        public void ToOwnerPage()
        {
            // Without VisitUserList, the link is built on the VR address and ends in a fixed
            // segment. With it, the Work path ends in the signed-in user's id, which interpolates
            // as empty when nobody is signed in.
            if (!PelneZa.GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.VisitUserList))
            {
                Caliburn.Micro.IoC.Get<PelneZa.IBrowserService>().Open($"{PelneZa.ApiAddress.VR}{PelneZa.ApiAddress.Work}/{ApiCollections.PreVr_works_userid}/35", null);
                return;
            }
            Caliburn.Micro.IoC.Get<PelneZa.IBrowserService>().Open($"{PelneZa.ApiAddress.Work}/{ApiCollections.PreVr_works_userid}/{PelneZa.GlobalInfo.UserInfo?.UserId}", null);
        }

        /// <summary>
        /// 发布至官方
        /// </summary>
        /// <param name="box">变更外部选中状态的源</param>
        public async void PulishToOfficial(System.Windows.Controls.CheckBox box)
        {
            // On refusal, the box is flipped back to undo the click. Model.PublishOfficial is left
            // unchanged.
            if (!HasModifyPermission())
            {
                box.IsChecked = !box.IsChecked;
                return;
            }
            // The flag is changed before the request and sent as the new value. Both the flag and
            // the box are flipped back on a null result or a status other than 1.
            this.Model.PublishOfficial = !this.Model.PublishOfficial;
            var result = await Panorama.API.Implements.GetAPI().PublishToOfficial(new List<int>() { this.Model.Id }, this.Model.PublishOfficial);
            if (result == null)
            {
                this.Model.PublishOfficial = !this.Model.PublishOfficial;
                box.IsChecked = !box.IsChecked;
                PelneZa.GlobalInfo.Tip.ShowCenterTip("发布失败，请检查网络连接");
                return;
            }
            if (result.status != 1)
            {
                this.Model.PublishOfficial = !this.Model.PublishOfficial;
                box.IsChecked = !box.IsChecked;
            }
            // The server's message is shown after both success and rejection.
            PelneZa.GlobalInfo.Tip.ShowCenterTip(result.msg);
        }
        /// <summary>
        /// 发布至共享
        /// </summary>
        public async void PulishToPrivate()
        {
            // Unlike PulishToOfficial, the flag is sent as it stands and only flipped on refusal
            // or failure. It therefore already holds the new value when this runs.
            if (!HasModifyPermission())
            {
                this.Model.PublishPrivate = !this.Model.PublishPrivate;
                return;
            }
            var result =await Panorama.API.Implements.GetAPI().PublishToPrivate(new List<int>() {  this.Model.Id}, this.Model.PublishPrivate);
            if (result == null)
            {
                this.Model.PublishPrivate = !this.Model.PublishPrivate;
                // When the result is null, the tip depends on EnterpriseMode. Without it, the tip
                // says publishing to shared is blocked under a locked company; with it, the tip
                // blames the network connection.
                if (!this.EnterpriseMode)
                {
                    PelneZa.GlobalInfo.Tip.ShowCenterTip("锁定企业下无法发布到共享");
                    return;
                }
                PelneZa.GlobalInfo.Tip.ShowCenterTip("发布到共享失败，请检查网络连接");
                return;
            }
            // A rejection by the server only reverts the flag and shows no tip.
            if (result.status != 1)
            {
                this.Model.PublishPrivate = !this.Model.PublishPrivate;
            }
        }

        /// <summary>
        /// 设置允许被手机端显示
        /// </summary>
        public async void SetPhoneDisplay()
        {
            // Same pattern as PulishToPrivate: the current PhoneDisplay value is sent, and
            // refusal, a null result or a non-1 status flips it back.
            if (!HasModifyPermission())
            {
                this.Model.PhoneDisplay = !this.Model.PhoneDisplay;
                return;
            }
            var result = await Panorama.API.Implements.GetAPI().SetPhoneDisplay(new List<int>() { this.Model.Id},this.Model.PhoneDisplay);
            if (result == null)
            {
                this.Model.PhoneDisplay = !this.Model.PhoneDisplay;
                PelneZa.GlobalInfo.Tip.ShowCenterTip("设置失败，请检查网络连接");
                return;
            }
            if (result.status != 1)
            {
                this.Model.PhoneDisplay = !this.Model.PhoneDisplay;
            }
        }

        /// <summary>
        /// 是否拥有修改权限，非本人创作的文件需要修改全部的权限
        /// </summary>
        internal bool HasModifyPermission()
        {
            // Editing another user's work needs ModifyAll. Editing your own work needs only
            // ModifyOne. With nobody signed in (an offline start) no work is one's own.
            if (this.Model.UserId.ToString() != PelneZa.GlobalInfo.UserInfo?.UserId)
            {
                // The false and true arguments are passed through as given. The same pair is used
                // for both branches.
                return PelneZa.GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.ModifyAll, false, true);
            }
            return PelneZa.GlobalInfo.IsHaveCompanyPermission(PelneZa.Permissions.ModifyOne, false, true);
        }

        /// <summary>
        /// 密码保护
        /// </summary>
        public async void Encrypt()
        {
            // Without permission, nothing happens and no tip is shown.
            if (!HasModifyPermission())
            {
                return;
            }
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("height", 450);
            dic.Add("width", 240);
            dic.Add("IsShowMinButton", true);
            dic.Add("ResizeMode", System.Windows.ResizeMode.NoResize);
            // The dialog opens pre-filled with the current password, so the user edits rather than
            // retypes it.
            PasswordViewModel model = new PasswordViewModel();
            model.Password = this.Model.EncryptPassword;
            var result = await PelneZa.GlobalInfo.WindowManager.ShowDialogAsync(model, null, dic);
            // The dialog result is a nullable bool. Only true continues; false or null, for a
            // closed window, cancels.
            if(result != true)
            {
                return;
            }
            // The dialog's on/off choice and its password are both sent, even when protection is
            // being turned off.
            var net = await Panorama.API.Implements.GetAPI().SetPassword(new List<int>() { this.Model.Id },model.Encrypt,model.Password);
            if (net == null)
            {
                PelneZa.GlobalInfo.Tip.ShowCenterTip("设置密码失败，请检查网络连接");
                return;
            }
            // Model changes only after the server confirms. For example, Encrypt false with
            // password "abc" stores Encrypt false and an empty password.
            if (net.status == 1)
            {
                this.Model.Encrypt = model.Encrypt;
                this.Model.EncryptPassword = model.Encrypt ?  model.Password : string.Empty;
            }
        }

        /// <summary>
        /// 更改配置
        /// </summary>
        public async void Settings()
        {
            // Silently does nothing without permission, like the other edit dialogs.
            if (!HasModifyPermission())
            {
                return;
            }
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("height", 480);
            dic.Add("width", 360);
            dic.Add("IsShowMinButton", true);
            dic.Add("ResizeMode", System.Windows.ResizeMode.NoResize);
            dic.Add("IsShowMaxButton", true);
            // The settings dialog is given the id, so it can work with this item's settings
            // itself.
            ViewSettingViewModel mul = new ViewSettingViewModel(this.Model.Id);
            var result = await PelneZa.GlobalInfo.WindowManager.ShowDialogAsync(mul, null, dic);
            if(result != true)
            {
                return;
            }
            // DisplayLanguage and RotateSpeed are cast to int for the API call. The three flags
            // are sent as bools.
            var net = await Panorama.API.Implements.GetAPI().SaveSettings(new List<int> { this.Model.Id },(int)mul.DisplayLanguage,mul.AutoRotate,(int)mul.RotateSpeed,mul.OpeningShow,mul.ScenePreview);
            if (net == null)
            {
                PelneZa.GlobalInfo.Tip.ShowCenterTip("加载失败，请检查网络连接");
                return;
            }
            // A status other than 1 shows nothing, so only success is confirmed to the user.
            if (net.status == 1)
            {
                PelneZa.GlobalInfo.Tip.ShowCenterTip("设置已保存");
            }
        }

        /// <summary>
        /// 手机配置
        /// </summary>
        public void Profile()
        {
            // Opens a non-modal window and does not await it, so the method returns at once.
            if (!HasModifyPermission())
            {
                return;
            }
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("IsShowCloseButton", true);
            dic.Add("height", 620);
            dic.Add("width", 720);
            dic.Add("ResizeMode", System.Windows.ResizeMode.NoResize);
            dic.Add("IsShowMaxButton", true);
            dic.Add("Title", "手机配置");
            // ProfileViewModel receives this same Model instance, not a copy made here, so its
            // edits can reach this item.
            PelneZa.GlobalInfo.WindowManager.ShowWindowAsync(new ProfileViewModel(this.Model), null, dic);
        }
        /// <summary>
        /// 更新状态
        /// </summary>
        public void Recommit()
        {
            // Only shows a tip; no server call is made.
            PelneZa.GlobalInfo.Tip.ShowCenterTip("抱歉");
        }

        /// <summary>
        /// 分享
        /// </summary>
        public void Shared()
        {
            if (!HasModifyPermission())
            {
                return;
            }
            var dic = new Dictionary<string,object>();
            dic.Add("IsShowCloseButton", true);
            dic.Add("height", 650);
            dic.Add("width", 435);
            dic.Add("ResizeMode", System.Windows.ResizeMode.NoResize);
            dic.Add("Title", "手机配置");
            // The share window is handed the same Model, so the share URLs copied in
            // PollComposition or Ignore are the ones it sees.
            SharedViewModel vm = new SharedViewModel(Model);
            PelneZa.GlobalInfo.WindowManager.ShowWindowAsync(vm, null, dic);
        }
        /// <summary>
        /// 预览
        /// </summary>
        public void ViewPanorama()
        {
            // Preview needs no permission check, unlike editing.
            Caliburn.Micro.IoC.Get<PelneZa.IBrowserService>().Open(this.Model.ViewUrl, null);
        }
        /// <summary>
        /// 编辑
        /// </summary>
        public void EditPanorama()
        {
            // Without permission this silently does nothing.
            if (HasModifyPermission())
            {
                Caliburn.Micro.IoC.Get<PelneZa.IBrowserService>().Open(this.Model.EditUrl, null);
            }
        }
        /// <summary>
        /// 忽略
        /// </summary>
        public async void Ignore()
        {
            if (!HasModifyPermission())
            {
                return;
            }
            // Ignore marks the item on the server first; the detail is re-read only after a status
            // of 1.
            var result = await Panorama.API.Implements.GetAPI().Ignore(this.Model.Id);
            if (result == null)
            {
                PelneZa.GlobalInfo.Tip.ShowCenterTip("忽略失败，请检查网络连接");
                return;
            }
            // A rejection returns without a tip and without raising _MarkedChanged.
            if (result.status != 1)
            {
                return;
            }
            // Re-reads the item so Model reflects the server's state after the mark.
            var detail = await Panorama.API.Implements.GetAPI().PanoramaDetail(this.Model.Id);
            if (detail == null)
            {
                PelneZa.GlobalInfo.Tip.ShowCenterTip("错误未知，请刷新重试");
                return;
            }
            this.Model.Views = detail.Views;
            this.Model.Time = detail.Time;
            this.Model.PublishOfficial = detail.PublishOfficial;
            this.Model.PublishPrivate = detail.PublishPrivate;
            this.Model.PhoneDisplay = detail.PhoneDisplay;
            this.Model.ViewUrl = detail.ViewUrl;
            this.Model.EditUrl = detail.EditUrl;
            this.Model.ShareUrl = detail.ShareUrl;
            this.Model.BurnShareUrl = detail.BurnShareUrl;
            // Replaces the whole collection through the setter, which raises one notification
            // instead of one per added item.
            this.ThumbnailCollections = new ObservableCollection<string>(detail.PanoramaImages);
            // The item is treated as composited once the server has returned a detail.
            this.Model.CompositionState = Models.PanoramaComposition.Succeeded;
            PelneZa.GlobalInfo.Tip.ShowCenterTip(result.msg);
            // Raised last, after Model is refreshed, so subscribers that reload the list see the
            // new state.
            _MarkedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
