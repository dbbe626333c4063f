using Caliburn.Micro;
using SyviLix.Handlers.Emoticons;
using SyviLix.Handlers.MaxScriptTool;
using SyviLix.Handlers.Message;
using SyviLix.Handlers.Render;
using SyviLix.Handlers.Rocket;
using SyviLix.Handlers.RuleSet;
using SyviLix.Handlers.SmartProducction;
using SyviLix.Handlers.User;
using SyviLix.Implements;
using SyviLix.Properties;
using SyviLix.Views;
using SyviLix.Views.Community;
using SyviLix.Views.CustomViews;
using SyviLix.Views.Message;
using SyviLix.Views.Message.RegisterView;
using SyviLix.Views.Reset;
using SyviLix.Views.SecurityCenter;
using SyviLix.Views.Setting;
using SyviLix.Views.Signin;
using SyviLix.Views.Work;
using SyviLix.ViewModels.Emoticons;
using SyviLix.ViewModels.Message;
using SyviLix.ViewModels.MyCollection;
using SyviLix.ViewModels.SecurityCenter;
using SyviLix.ViewModels.Setting;
using SyviLix.ViewModels.SigninView;
using SyviLix.ViewModels.SigninView.Register;
using SyviLix.ViewModels.Upgrade;
using SyviLix.ViewModels.Work;
using SyviLix.ViewModels.Work.Properties;
using SyviLix.ViewModels.Work.Quota;
using SyviLix.ViewModels.Work.WorkInfoMenu;
using SyviLix.ViewModels.Work.WorkPricing;
using SyviLix.ViewModels.Work.WorkPricing.MayaDemo;
using SyviLix.ViewModels.Work.WorkPricing.RhinoDemo;
using SyviLix.ViewModels.Work.WorkUpload;
using SyviLix.ViewModels.Work.WorkUpload.Relevancy;
using SyviLix.ViewModels.Researchs;
using PelneZa;
using Renrelin.Handlers;
using Renrelin.Handlers.Community;
using Renrelin.Handlers.Work;
using Renrelin.Properties;
using Renrelin.ViewModels.Community;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using ActivityView = SyviLix.Views.Work.ActivityView;
using AnnouncementView = SyviLix.Views.Announcement.AnnouncementView;
using BindEnterpriseView = SyviLix.Views.Signin.BindEnterpriseView;
using CasesPropertiesDetailView = SyviLix.ViewModels.Work.WorkInfoMenu.CasesPropertiesDetailView;
using CasesPropertiesView = SyviLix.Views.Work.WorkInfoMenu.CasesPropertiesView;
using ConfigProfileConvertView = Renrelin.Views.Community.ConfigProfileConvertView;
using EnterpriseMessageView = SyviLix.Views.Message.EnterpriseMessageView;
using HelpView = SyviLix.Views.HelpView;
using MessageCenterView = SyviLix.Views.Message.MessageCenterView;
using ModelReplacementView = SyviLix.Views.Message.ModelReplacementView;
using NoticeView = SyviLix.Views.Message.NoticeView;
using NotificationView = SyviLix.Views.Message.NotificationView;
using PasswordStrengthView = SyviLix.Views.SecurityCenter.PasswordStrengthView;
using PhoneVerificationView = SyviLix.Views.SecurityCenter.PhoneVerificationView;
using PrivateLetterDetailView = SyviLix.Views.Message.PrivateLetterDetailView;
using PrivateLetterUserView = SyviLix.Views.Message.PrivateLetterUserView;
using PrivateLetterView = SyviLix.Views.Message.PrivateLetterView;
using PushCacheView = SyviLix.Views.Work.PushCacheView;
using RemarkView = Renrelin.Views.Community.RemarkView;
using SyviLix.Models;
using SyviLix.ViewModels.MyCollection.CaseCollect;
using SyviLix.ViewModels.MyCollection.CaseUploadRecords;
using SyviLix.ViewModels.MyCollection.MyAchievement;

namespace SyviLix.SharedCore
{
    /// <summary>
    /// Caliburn.Micro bootstrapper. Every lookup the framework makes goes through the Covenant
    /// container, which Configure fills.
    /// </summary>
    public class AppBootstrapper : BootstrapperBase
    {
        protected override void Configure()
        {
            // Starts the monitor only when it is not already running, so a second Configure call
            // does not start a duplicate.
            if (!MonitorInvoker.HasMonitoring)
            {
                MonitorInvoker.Execute(new MonitorExcuteData() { SettingKey = SettingKeys.NeededJsonDataKey });
            }
            // Logging is configured before anything below writes a log entry.
            Log.Configure("Framework");
            
            Log.Info("创建程序视图管理器");
            // Registers the sign-in view model under the current sign-in type name. PerModel skips
            // this when that key is already taken.
            this.PerModel(SigninService.CurrentType.ToString(), typeof(SigninViewModelModel));
            Covenant.RegisterServices<IAppbarNotification>(key: "AppbarNotification");
            Covenant.RegisterServices<IRocketTool>(key: "RocketTool");
            Covenant.RegisterServices<ISigninService>(key: "SigninService");
            Covenant.RegisterServices<IPreviewManager>(key: "PreviewManager");
            Covenant.RegisterServices<IShell>(key: "Shell");
            Covenant.RegisterServices<IPreferences>(key: "Preferences");
            Covenant.RegisterServices<IUpgradeService>(key: "UpgradeService");
            Covenant.RegisterServices<NoticeHandler>(key: "NoticeHandler");
            Covenant.RegisterServices<PluginData>(key: "InstallData");
            Covenant.RegisterServices<ISecurityCenterView>(key: "SecurityCenterView");
            // The same interface is registered under two keys, so each key can resolve its own
            // view.
            Covenant.RegisterServices<ISecurityCenterView>(key: "PhoneVerificationView");
            Covenant.RegisterServices<PhoneVerificationViewModel>(key: "PhoneVerificationViewModel");
            Covenant.RegisterServices<RenewalPhoneView>(key: "RenewalPhoneView");
            Covenant.RegisterServices<RenewalPhoneViewModel>(key: "RenewalPhoneViewModel");
            Covenant.RegisterServices<PasswordStrengthView>(key: "PasswordStrengthView");
            Covenant.RegisterServices<RenewalSuccessView>(key: "RenewalSuccessView");
            Covenant.RegisterServices<RenewalSuccessViewModel>(key: "RenewalSuccessViewModel");
            Covenant.RegisterServices<ChangeBoundPhoneView>(key: "ChangeBoundPhoneView");
            Covenant.RegisterServices<ChangeBoundPhoneViewModel>(key: "ChangeBoundPhoneViewModel");
            // One sign-in view model type is registered under each backstage sign-in key, giving
            // each login channel its own entry.
            Covenant.RegisterServices<SigninViewModelModel>(key: Backstage.Wechat.ToString());
            Covenant.RegisterServices<SigninViewModelModel>(key: Backstage.QQ.ToString());
            Covenant.RegisterServices<SigninViewModelModel>(key: Backstage.Phone.ToString());
            Covenant.RegisterServices<NoticeViewModel>(key: "NoticeViewModel");
            Covenant.RegisterServices<NoticeView>(key: "NoticeView");
            Covenant.RegisterServices<ModelReplacementView>(key: "ModelReplacementView");
            Covenant.RegisterServices<ModelReplacementViewModel>(key: "ModelReplacementViewModel");
            Covenant.RegisterServices<ResetView>(key: "ResetView");
            Covenant.RegisterServices<NotificationViewModel>(key: "NotificationViewModel");
            Covenant.RegisterServices<NotificationView>(key: "NotificationView");
            Covenant.RegisterServices<ResetViewModel>(key: "ResetViewModel");
            Covenant.RegisterServices<PrivateLetterData>(key: "PrivateLetterData");
            Covenant.RegisterServices<PrivateLetterView>(key: "PrivateLetterView");
            Covenant.RegisterServices<PrivateLetterViewModel>(key: "PrivateLetterViewModel");
            Covenant.RegisterServices<PrivateLetterUserViewModel>(key: "PrivateLetterUserViewModel");
            Covenant.RegisterServices<PrivateLetterUserView>(key: "PrivateLetterUserView");
            Covenant.RegisterServices<PrivateLetterDetailView>(key: "PrivateLetterDetailView");
            Covenant.RegisterServices<PrivateLetterDetailViewModel>(key: "PrivateLetterDetailViewModel");
            Covenant.RegisterServices<MessageCenterView>(key: "MessageCenterView");
            Covenant.RegisterServices<MessageCenterViewModel>(key: "MessageCenterViewModel");
            Covenant.RegisterServices<MyDynamicsViewModel>(key: "MyDynamicsViewModel");
            Covenant.RegisterServices<SuggestFeedbackViewModel>(key: "SuggestFeedbackViewModel");
            Covenant.RegisterServices<EnterpriseMessageView>(key: "EnterpriseMessageView");
            Covenant.RegisterServices<EnterpriseMessageViewModel>(key: "EnterpriseMessageViewModel");
            Covenant.RegisterServices<OSSClientHelper>(key: "OSSClientHelper");
            Covenant.RegisterServices<WorkSubjectInfoProperties>(key: "WorkSubjectInfoProperties");
            Covenant.RegisterServices<WorkSubjectInfoPropertiesViewModel>(key: "WorkSubjectInfoPropertiesViewModel");
            Covenant.RegisterServices<NightPush>(key: "NightPush");
            Covenant.RegisterServices<PushOperation>(key: "PushOperation");
            Covenant.RegisterServices<StereogramCharacteristics>(key: "StereogramCharacteristics");
            Covenant.RegisterServices<StereogramCharacteristicsViewModel>(key: "StereogramCharacteristicsViewModel");
            Covenant.RegisterServices<WorkStealthTransform>(key: "WorkStealthTransform");
            Covenant.RegisterServices<WorkStealthTransformViewModel>(key: "WorkStealthTransformViewModel");
            Covenant.RegisterServices<GifAnimatorCharacter>(key: "GifAnimatorCharacter");
            Covenant.RegisterServices<AnimatorCharacterViewModel>(key: "AnimatorCharacterViewModel");
            Covenant.RegisterServices<LargeFileUploaderHandler>(key: "LargeFileUploaderHandler");
            Covenant.RegisterServices<PushRenderTaskViewModel>(key: "PushRenderTaskViewModel");
            Covenant.RegisterServices<PushCacheViewModel>(key: "PushCacheViewModel");
            Covenant.RegisterServices<PushCacheHandler>(key: "PushCacheHandler");
            Covenant.RegisterServices<WorkQuotaViewModel>(key: "WorkQuotaViewModel");
            Covenant.RegisterServices<LimitWorkQuotaViewModel>(key: "LimitWorkQuotaViewModel");
            Covenant.RegisterServices<LimitFreeWorkQuotaViewModel>(key: "LimitFreeWorkQuotaViewModel");
            Covenant.RegisterServices<WorkSubjectInfoPropertiesUpdater>(key: "WorkSubjectInfoPropertiesUpdater");
            Covenant.RegisterServices<RelevancyWork>(key: "RelevancyWork");
            Covenant.RegisterServices<RelevancyWorkViewModel>(key: "RelevancyWorkViewModel");
            Covenant.RegisterServices<PushSubjectInfoProperties>(key: "PushSubjectInfoProperties");
            Covenant.RegisterServices<OSSFileHandling>(key: "OSSFileHandling");
            Covenant.RegisterServices<UploadingCheck>(key: "UploadingCheck");
            Covenant.RegisterServices<SendingData>(key: "SendingData");
            Covenant.RegisterServices<HelpView>(key: "HelpView");
            Covenant.RegisterServices<HelpViewModel>(key: "HelpViewModel");
            Covenant.RegisterServices<AgreementHelpView>(key: "AgreementHelpView");
            Covenant.RegisterServices<AgreementHelpViewModel>(key: "AgreementHelpViewModel");
            Covenant.RegisterServices<ProblemHelpView>(key: "ProblemHelpView");
            Covenant.RegisterServices<ProblemHelpViewModel>(key: "ProblemHelpViewModel");
            Covenant.RegisterServices<InformationAddressViewModel>(key: "InformationAddressViewModel");
            Covenant.RegisterServices<InformationAddressView>(key: "InformationAddressView");
            Covenant.RegisterServices<ProductDescriptionView>(key: "ProductDescriptionView");
            Covenant.RegisterServices<ProductDescriptionViewModel>(key: "ProductDescriptionViewModel");
            Covenant.RegisterServices<ActivityViewModel>(key: "ActivityViewModel");
            Covenant.RegisterServices<ActivityView>(key: "ActivityView");
            Covenant.RegisterServices<AnnouncementViewModel>(key: "AnnouncementViewModel");
            Covenant.RegisterServices<AnnouncementView>(key: "AnnouncementView");
            Covenant.RegisterServices<BindEnterpriseView>(key: "BindEnterpriseView");
            Covenant.RegisterServices<BindEnterpriseViewModel>(key: "BindEnterpriseViewModel");
            Covenant.RegisterServices<AccountSwitchView>(key: "AccountSwitchView");
            Covenant.RegisterServices<AccountHistoryViewModel>(key: "AccountHistoryViewModel");
            Covenant.RegisterServices<AccountHistoryView>(key: "AccountHistoryView");
            Covenant.RegisterServices<RemarkView>(key: "RemarkView");
            Covenant.RegisterServices<ChatView>(key: "ChatView");
            Covenant.RegisterServices<ChatViewModel>(key: "ChatViewModel");
            Covenant.RegisterServices<CasesPropertiesView>(key: "CasesPropertiesView");
            Covenant.RegisterServices<CasesPropertiesViewModel>(key: "CasesPropertiesViewModel");
            Covenant.RegisterServices<CasesPropertiesDetailView>(key: "CasesPropertiesDetailView");
            Covenant.RegisterServices<CasesPropertiesDetailViewModel>(key: "CasesPropertiesDetailViewModel");
            Covenant.RegisterServices<ConfigProfileConvertView>(key: "ConfigProfileConvertView");
            Covenant.RegisterServices<UserNicknameModificationView>(key: "UserNicknameModificationView");
            Covenant.RegisterServices<UserNicknameModificationViewModel>(key: "UserNicknameModificationViewModel");
            Covenant.RegisterServices<ChangeEnterpriseView>(key: "ChangeEnterpriseView");
            Covenant.RegisterServices<ChangeEnterpriseViewModel>(key: "ChangeEnterpriseViewModel");
            Covenant.RegisterServices<RequestAccountChangeView>(key: "RequestAccountChangeView");
            Covenant.RegisterServices<WorkQuotaView>(key: "WorkQuotaView");
            Covenant.RegisterServices<BindEnterpriseViewModel>(key: "BindEnterpriseViewModel");
            Covenant.RegisterServices<BindEnterpriseView>(key: "BindEnterpriseView");
            Covenant.RegisterServices<MaxScriptToolHandler>(key: "MaxScriptToolHandler");
            Covenant.RegisterServices<CouponsListState>(key: "CouponsListState");
            Covenant.RegisterServices<CouponsListView>(key: "CouponsListView");
            Covenant.RegisterServices<CouponsListViewModel>(key: "CouponsListViewModel");
            Covenant.RegisterServices<CollectionK3DsMaxView>(key: "CollectionK3DsMaxView");
            Covenant.RegisterServices<CollectionK3DsMaxViewModel>(key: "CollectionK3DsMaxViewModel");
            Covenant.RegisterServices<CollectionRhinoView>(key: "CollectionRhinoView");
            Covenant.RegisterServices<CollectionRhinoViewModel>(key: "CollectionRhinoViewModel");
            Covenant.RegisterServices<CollectionThumbnailView>(key: "CollectionThumbnailView");
            Covenant.RegisterServices<CollectionThumbnailViewModel>(key: "CollectionThumbnailViewModel");
            Covenant.RegisterServices<CollectionEffectView>(key: "CollectionEffectView");
            Covenant.RegisterServices<CollectionEffectViewModel>(key: "CollectionEffectViewModel");
            Covenant.RegisterServices<CollectionMayeView>(key: "CollectionMayeView");
            Covenant.RegisterServices<CollectionMayeViewModel>(key: "CollectionMayeViewModel");
            Covenant.RegisterServices<CollectionK3DsMaxCasesView>(key: "CollectionK3DsMaxCasesView");
            Covenant.RegisterServices<CollectionK3DsMaxCasesViewModel>(key: "CollectionK3DsMaxCasesViewModel");
            Covenant.RegisterServices<CollectionRhinoCasesView>(key: "CollectionRhinoCasesView");
            Covenant.RegisterServices<CollectionRhinoCasesViewModel>(key: "CollectionRhinoCasesViewModel");
            Covenant.RegisterServices<CollectionThumbnailCasesView>(key: "CollectionThumbnailCasesView");
            Covenant.RegisterServices<CollectionThumbnailCasesViewModel>(key: "CollectionThumbnailCasesViewModel");
            Covenant.RegisterServices<CollectionEffectCasesView>(key: "CollectionEffectCasesView");
            Covenant.RegisterServices<CollectionEffectCasesViewModel>(key: "CollectionEffectCasesViewModel");
            Covenant.RegisterServices<CollectionMayeCasesView>(key: "CollectionMayeCasesView");
            Covenant.RegisterServices<CollectionMayeCasesViewModel>(key: "CollectionMayeCasesViewModel");
            Covenant.RegisterServices<CaseCollectionIndexViewModel>(key: "CaseCollectionIndexViewModel");
            Covenant.RegisterServices<MyAchievementIndexViewModel>(key: "MyAchievementIndexViewModel");
            Covenant.RegisterServices<CaseUploadRecordsViewModel>(key: "CaseUploadRecordsViewModel");
            Covenant.RegisterServices<Cases3DsMaxApiHandler>(key: "Cases3DsMaxApiHandler");
            Covenant.RegisterServices<CasesRhinoApiHandler>(key: "CasesRhinoApiHandler");
            Covenant.RegisterServices<CasesThumbnailApiHandler>(key: "CasesThumbnailApiHandler");
            Covenant.RegisterServices<CasesEffectApiHandler>(key: "CasesEffectApiHandler");
            Covenant.RegisterServices<CasesMayaApiHandler>(key: "CasesMayaApiHandler");

            Log.Info("程序视图管理器创建完成");
            Log.Time.Record("App constuct");
        }

        /// <summary>
        /// Registers the view model under the key only if nothing is resolved there yet, so an
        /// existing registration always wins.
        /// </summary>
        public void PerModel(string key, Type viewModel)
        {
            if (Covenant.RequestService(viewModel, key) != null)
            {
                return;
            }
            Covenant.RegisterServices(viewModel, key, viewModel);
        }

        /// <summary>
        /// Framework instance lookups are answered by the Covenant container by type and key.
        /// </summary>
        protected override object GetInstance(Type service, string key)
        {
            return Covenant.RequestService(service, key);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return Covenant.RequestServices(service);
        }

        protected override void BuildUp(object instance)
        {
            Covenant.BuildUp(instance);
        }

        /// <summary>
        /// Only this assembly is scanned for views and view models. Types from other assemblies
        /// need an explicit container registration.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            return new[]
            {
                GetType().Assembly
            };
        }

        /// <summary>
        /// Shutdown order: stop monitoring and logging, sign out, then withdraw this process's
        /// global IPC registration.
        /// </summary>
        protected override void OnExit(object sender, EventArgs e)
        {
            MonitorInvoker.Kill();
            Log.Monitor.Stop();

            Log.Info("框架程序退出！");
            Log.Time.Record("App exit");

            Total.Write();

            // The null check covers an exit that happens before startup has assigned the sign-in
            // service.
            SyviLixCore.Framework.SigninService?.Signout();

            // The key is recomputed from the process, so it matches the key registered at startup
            // and cancels that same registration.
            var globalRegistrationKey = StringExtension.GetMD5WithProcess();
            Config.Set(CurrentDomainSetting.PerformanceIndicators, globalRegistrationKey);
            Config.Save();
            OperationIPC.CancelIPCGlobalRegistration(globalRegistrationKey);
        }

        /// <summary>
        /// Startup order matters. The sign-in service must be assigned before the core delegates
        /// bind to it, and sign-in must finish before framework init, the update check and the
        /// per-user log path.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            SyviLixCore.Framework.SigninService = SyviLixCore.Container.Request<ISigninService>();

            // Stores the process key in config before registering it globally under the same key.
            var globalRegistrationKey = StringExtension.GetMD5WithProcess();
            Config.Set(CurrentDomainSetting.PerformanceIndicators, globalRegistrationKey);
            Config.Save();
            OperationIPC.GlobalRegisterProcessName(globalRegistrationKey);
            // Routes sign-out, forced sign-out and the bind-enterprise window requests from the
            // core to the sign-in service.
            SyviLixCore.Signout = new Delegates.SignoutDelegates(SyviLixCore.Framework.SigninService.Signout);
            SyviLixCore.ForceSignout = new Delegates.ForceSignoutDelegates(SyviLixCore.Framework.SigninService.ForceSignout);
            SyviLixCore.BuildBindEnterpriseWindow = new Delegates.BuildBindEnterpriseWindowDelegates(SyviLixCore.Framework.SigninService.ChangedSigninMode);
            SyviLixCore.Initialization();

            // The count starts at 0, so the Wait below blocks until the sign-in flow releases the
            // semaphore. The maximum is 1.
            SigninService.SigninSemaphore = new System.Threading.SemaphoreSlim(0, 1);
            
            // An empty initialization flag marks the first run. The user must sign in through the
            // login view; later runs sign in automatically.
            if (string.IsNullOrWhiteSpace(Config.Get(SettingKeys.AppInitializtionKey)))
            {
                SigninService.LoginView();
                // Blocks the startup thread until the login view releases the semaphore.
                SigninService.SigninSemaphore.Wait();
                // The flag is written only after the wait returns, so an exit before login shows
                // the login view again next time.
                Config.Set(SettingKeys.AppInitializtionKey, "1");
                Config.Save();
            }
            else
            {
                SigninService.AutomaticallySignin();
            }

            SyviLixCore.Framework.Init();

            // The global collection view is deactivated only for the duration of the framework
            // update check, then activated again below.
            if (SigninService.OpenWithSigninEnterprise)
            {
                ItemsCollectionView.GlobalAmin?.Deactivate();
            }

            // Framework updates are checked only for a logged-in user.
            if (UserInfoHandler.Instance.IsLogin)
            {
                SyviLixCore.Framework.UpgradeService.CheckUpdateForFramework();
            }

            if (SigninService.OpenWithSigninEnterprise)
            {
                ItemsCollectionView.GlobalAmin?.Activate();
            }
            // The log cache folder is per user, for example "~\Caches\{Id}". It must be set after
            // sign-in so SigninUser is populated.
            Log.CachePath = string.Format("~\\Caches\\{0}", Covenant.Use<IPreferences>().SigninUser.Id);
            Log.InitializeConfigure();
            Log.Info("SignIn finished!");

            Log.Time.Record("Current User Change");
        }
    }
}
