using Caliburn.Micro;
using SyviLix.SharedCore;
using PelneZa;
using PelneZa.Enums;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace SyviLix.ViewModels
{
    /// <summary>
    /// The main window: one section per AppType, each the IApp root of the module its [Remark]
    /// names (Plugins/Remark/Remark.dll), loaded through ViewHost.
    /// </summary>
    public class ShellViewModel : Conductor<object>.Collection.OneActive
    {
        Task showing;

        /// <summary>
        /// Opens the main window once, on the UI thread; later calls bring it to the front.
        /// </summary>
        public Task Show()
        {
            return Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (showing != null)
                {
                    (GetView() as Window)?.Activate();
                    return showing;
                }
                return showing = IoC.Get<IWindowManager>().ShowWindowAsync(this);
            }).Task.Unwrap();
        }

        protected override async Task OnInitializedAsync(CancellationToken cancellationToken)
        {
            foreach (AppType appType in Enum.GetValues(typeof(AppType)))
            {
                var remark = typeof(AppType).GetField(appType.ToString()).GetCustomAttribute<RemarkAttribute>()?.Remark;
                var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", remark ?? "", $"{remark}.dll");
                // Sections whose module is not installed are left out.
                if (remark == null || !ViewHost.AssemblyMapping.TryGetValue(fileName, out var assembly))
                {
                    continue;
                }
                try
                {
                    // The root's constructor gets default values for whatever it takes.
                    var args = ViewHost.AppTypeOf(assembly).GetConstructors()
                        .OrderBy(c => c.GetParameters().Length).First().GetParameters()
                        .Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                    var (md, view) = ViewHost.Instance.LoadViewByFileName(fileName, args);
                    view.AppType = appType;
                    Items.Add(view);
                }
                catch (Exception e)
                {
                    // A module whose root cannot be created is left out; the others still show.
                    GlobalInfo.Log.Error($"模块 {remark} 加载失败", e);
                }
            }
            await ActivateItemAsync(Items.FirstOrDefault(), cancellationToken);
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            GlobalInfo.MainWindow = view as Window;
        }
    }
}
