using Caliburn.Micro;
using SyviLix.Implements;
using SyviLix.ViewModels;
using SyviLix.ViewModels.Message;
using PelneZa;
using PelneZa.Implements.Api;
using PelneZa.Models.Api;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Windows;

namespace SyviLix.SharedCore
{
    /// <summary>
    /// Caliburn.Micro bootstrapper. Every lookup the framework makes goes through the Covenant
    /// container, which Configure fills.
    /// </summary>
    public class AppBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// The container every framework lookup (IoC) goes through.
        /// </summary>
        private readonly SimpleContainer Covenant = new SimpleContainer();

        protected override void Configure()
        {
            GlobalInfo.Log.Info("创建程序视图管理器");
            ReadApiAddress(ConfigurationManager.AppSettings);
            Covenant.Instance(Covenant);
            // What the modules take from IoC.
            Covenant.Singleton<IWindowManager, WindowManager>();
            Covenant.Singleton<IEventAggregator, EventAggregator>();
            Covenant.Singleton<IBrowserService, BrowserService>();
            Covenant.Singleton<IOptionsService, OptionsService>();
            Covenant.Singleton<IMarketingService, MarketingService>();
            Covenant.Singleton<ItemPanel>();
            Covenant.Singleton<PelneZa.ViewModels.Detail.ResDetailMainViewModel>();
            Covenant.Instance<IMgService>(GlobalInfo.Service);
            Covenant.Instance<IMgTip>(TipService.Instance);
            Covenant.RegisterSingleton(typeof(ISigninService), "SigninService", typeof(SigninService));
            Covenant.RegisterSingleton(typeof(IUpgradeService), "UpgradeService", typeof(UpgradeService));
            Covenant.RegisterPerRequest(typeof(AnnouncementViewModel), "AnnouncementViewModel", typeof(AnnouncementViewModel));
            Covenant.RegisterPerRequest(typeof(MyDynamicsViewModel), "MyDynamicsViewModel", typeof(MyDynamicsViewModel));
            Covenant.RegisterPerRequest(typeof(SuggestFeedbackViewModel), "SuggestFeedbackViewModel", typeof(SuggestFeedbackViewModel));
            Covenant.RegisterPerRequest(typeof(CouponsListState), "CouponsListState", typeof(CouponsListState));
            Covenant.RegisterPerRequest(typeof(PluginData), "InstallData", typeof(PluginData));
            Covenant.Singleton<ShellViewModel>();

            // The host fields PelneZa reads.
            GlobalInfo.Aggregator = Covenant.GetInstance<IEventAggregator>();
            GlobalInfo.WindowManager = Covenant.GetInstance<IWindowManager>();
            GlobalInfo.Tip = TipService.Instance;
            // GlobalInfo.DataPath and the other cache paths are read under the program's folder.
            GlobalInfo.ProgramStartupInfo = new PelneZa.Models.ProgramStartupInfo { CacheBasePath = AppDomain.CurrentDomain.BaseDirectory };

            GlobalInfo.Log.Info("程序视图管理器创建完成");
        }

        /// <summary>
        /// The server addresses, one appSettings key per ApiAddress field ("ApiAddress.Main" and
        /// so on); a key left empty keeps the field as it is.
        /// </summary>
        internal static void ReadApiAddress(NameValueCollection settings)
        {
            string Read(string field, string value) => string.IsNullOrEmpty(settings["ApiAddress." + field]) ? value : settings["ApiAddress." + field];
            ApiAddress.Main = Read(nameof(ApiAddress.Main), ApiAddress.Main);
            ApiAddress.Work = Read(nameof(ApiAddress.Work), ApiAddress.Work);
            ApiAddress.User = Read(nameof(ApiAddress.User), ApiAddress.User);
            ApiAddress.Service = Read(nameof(ApiAddress.Service), ApiAddress.Service);
            ApiAddress.Render = Read(nameof(ApiAddress.Render), ApiAddress.Render);
            ApiAddress.Render3x = Read(nameof(ApiAddress.Render3x), ApiAddress.Render3x);
            ApiAddress.VR = Read(nameof(ApiAddress.VR), ApiAddress.VR);
            ApiAddress.ZhuoHu = Read(nameof(ApiAddress.ZhuoHu), ApiAddress.ZhuoHu);
            ApiAddress.Spaces = Read(nameof(ApiAddress.Spaces), ApiAddress.Spaces);
            ApiAddress.UploadPublicExpression = Read(nameof(ApiAddress.UploadPublicExpression), ApiAddress.UploadPublicExpression);
            ApiAddress.Recharge = Read(nameof(ApiAddress.Recharge), ApiAddress.Recharge);
            ApiAddress.TokenName = Read(nameof(ApiAddress.TokenName), ApiAddress.TokenName);
            ApiAddress.RealTokenName = Read(nameof(ApiAddress.RealTokenName), ApiAddress.RealTokenName);
            ApiAddress.QuickLogin = Read(nameof(ApiAddress.QuickLogin), ApiAddress.QuickLogin);
            ApiAddress.WebUrl = Read(nameof(ApiAddress.WebUrl), ApiAddress.WebUrl);
            ApiAddress.EqualSign = Read(nameof(ApiAddress.EqualSign), ApiAddress.EqualSign);
        }

        /// <summary>
        /// Registers the view model under the key only if nothing is registered there yet, so an
        /// existing registration always wins.
        /// </summary>
        public void PerModel(string key, Type viewModel)
        {
            if (Covenant.HasHandler(viewModel, key))
            {
                return;
            }
            Covenant.RegisterPerRequest(viewModel, key, viewModel);
        }

        /// <summary>
        /// Framework instance lookups are answered by the Covenant container by type and key.
        /// </summary>
        protected override object GetInstance(Type service, string key)
        {
            return Covenant.GetInstance(service, key);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return Covenant.GetAllInstances(service);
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
        /// On exit the options are saved and the signed-in user is signed out.
        /// </summary>
        protected override void OnExit(object sender, EventArgs e)
        {
            GlobalInfo.Log.Info("框架程序退出！");

            Covenant.GetInstance<IOptionsService>().SaveOptionsData();

            Covenant.GetInstance<ISigninService>()?.Signout();
        }

        /// <summary>
        /// Startup order matters: sign-in finishes before the shell opens.
        /// </summary>
        protected override async void OnStartup(object sender, StartupEventArgs e)
        {
            Covenant.GetInstance<IOptionsService>().InitializationOptionsService();
            // The customer-service page that the home page's button and the options menu's 联系客服 open. Read here,
            // not in Configure: WebUrl's other fields take their base from the addresses Configure reads.
            WebUrl.qqCustomer = ConfigurationManager.AppSettings["CustomerServiceUrl"];

            var signinService = Covenant.GetInstance<ISigninService>();

            // The login dialog closes before the shell exists, which must not end the program.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // An empty initialization flag marks the first run. The user must sign in through the
            // login view; later runs sign in automatically.
            if (string.IsNullOrWhiteSpace(Config.Get(SettingKeys.AppInitializtionKey)))
            {
                // The login view is modal, so sign-in has run when it returns.
                signinService.LoginView();
                // The flag is written only after a sign-in, so closing the login view without one
                // shows it again next time.
                if (!string.IsNullOrEmpty(GlobalInfo.UserToken))
                {
                    Config.Set(SettingKeys.AppInitializtionKey, "1");
                    Config.Save();
                }
            }
            else
            {
                // The update check below reads the token this sign-in takes, so it is waited for.
                await signinService.AutomaticallySignin();
            }

            // Framework updates are checked only for a logged-in user.
            if (!string.IsNullOrEmpty(GlobalInfo.UserToken))
            {
                Covenant.GetInstance<IUpgradeService>().CheckUpdateForFramework();
            }

            GlobalInfo.Log.Info("SignIn finished!");

            // Sign-in may already have opened the shell; Show opens it once.
            await Covenant.GetInstance<ShellViewModel>().Show();
            Application.Current.MainWindow = GlobalInfo.MainWindow;
            Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }
    }
}
