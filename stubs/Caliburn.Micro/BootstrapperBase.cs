// Stand-in for Caliburn.Micro's WPF bootstrapper (not served): hooks the application's start and exit,
// sets the platform provider and points IoC at the bootstrapper's container methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace Caliburn.Micro
{
    public abstract class BootstrapperBase
    {
        private readonly bool useApplication;
        private bool isInitialized;

        protected BootstrapperBase(bool useApplication = true)
        {
            this.useApplication = useApplication;
        }

        public void Initialize()
        {
            if (isInitialized) return;
            isInitialized = true;
            PlatformProvider.Current = new XamlPlatformProvider();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
            if (useApplication && Application.Current != null)
            {
                Application.Current.Startup += OnStartup;
                Application.Current.Exit += OnExit;
            }
            Configure();
        }

        protected virtual void Configure() { }

        protected virtual IEnumerable<Assembly> SelectAssemblies() => new[] { GetType().Assembly };

        protected virtual object GetInstance(Type service, string key) => Activator.CreateInstance(service);

        protected virtual IEnumerable<object> GetAllInstances(Type service) => new[] { Activator.CreateInstance(service) };

        protected virtual void BuildUp(object instance) { }

        protected virtual void OnStartup(object sender, StartupEventArgs e) { }

        protected virtual void OnExit(object sender, EventArgs e) { }

        protected Task DisplayRootViewForAsync(Type viewModelType, IDictionary<string, object> settings = null)
        {
            var windowManager = IoC.Get<IWindowManager>();
            return windowManager.ShowWindowAsync(IoC.GetInstance(viewModelType, null), null, settings);
        }

        protected Task DisplayRootViewForAsync<TViewModel>(IDictionary<string, object> settings = null)
            => DisplayRootViewForAsync(typeof(TViewModel), settings);
    }
}
