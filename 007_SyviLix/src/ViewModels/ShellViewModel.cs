using Caliburn.Micro;
using SyviLix.SharedCore;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.Options.ViewModels;
using System;
using System.Collections.Generic;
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
            RegisterServices();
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
                    // The root's constructor gets the section's resource type (as DataType or as a
                    // SearchResInfo) and default values for anything else it takes.
                    var args = ViewHost.AppTypeOf(assembly).GetConstructors()
                        .OrderBy(c => c.GetParameters().Length).First().GetParameters()
                        .Select(p => p.ParameterType == typeof(DataType) ? DataTypeOf(appType)
                            : p.ParameterType == typeof(SearchResInfo) ? new SearchResInfo(DataTypeOf(appType))
                            : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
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

        /// <summary>
        /// The resource type a section lists: local sections are numbered 100 above theirs.
        /// </summary>
        static DataType DataTypeOf(AppType appType)
        {
            switch (appType)
            {
                case AppType.OnlineModel: return DataType.Model;
                case AppType.OnlineSU: return DataType.SU;
                case AppType.OnlineMt: return DataType.Material;
                case AppType.OnlineImg: return DataType.Texture;
                case AppType.OnlineLight2: return DataType.LightCase;
                case AppType.OnlineLight: return DataType.Light;
                default: return (int)appType > 100 ? (DataType)((int)appType - 100) : DataType.None;
            }
        }

        /// <summary>
        /// The services the modules ask of the shell through GlobalInfo.Service.
        /// </summary>
        void RegisterServices()
        {
            GlobalInfo.Service.Register(
                // The open sections.
                new Service("ShellViewModel", () => new Result(null, Items.OfType<IScreen>().ToList())),
                // The section of an AppType (or of a local DataType), brought to the front.
                new Service("【MENU】SCREEN", p => new Result(null, ShowSection(p))),
                new Service("使用客户端导航", p => new Result(null, ShowSection(p))),
                // A local page: the section, handed its search with the page type asked for.
                new Service("SetLocalPageType", p => SetLocalPage(p)),
                // A home page pick: that AppType's section, else the online section of the
                // search's resource type; the search is handed to it.
                new Service("ShowUserInfoSelect", p => SelectSection(p)),
                // A module's new root, shown as a section.
                new Service("ShowMainView", p =>
                {
                    if (!Items.Contains(p))
                        Items.Add(p);
                    _ = ActivateItemAsync(p);
                }),
                // Recharge and customer service are the home page module's.
                new Service("Recharge", p => Forward("ShowRecharge", p)),
                new Service("GoToRecharge", p => Forward("ShowRecharge", p)),
                new Service("OpenRecharge", p => Forward("ShowRecharge", p)),
                new Service("RenderNoticListWindowView", p => Forward("ShowRecharge", p)),
                new Service("DisplayProductRechargeListView", p => Forward("ShowRecharge", p)),
                // Cloud render's requests: "ShowSet" shows the dialog it is handed with its window
                // settings, "ShowSeatChange" opens recharge.
                new Service("Dispatcher", p => Dispatch(p as object[])),
                // The hide-window shortcut: minimised, so the taskbar brings the window back.
                new Service("hfHideWindowByGesture", () => Execute.OnUIThread(() => { if (GlobalInfo.MainWindow != null) GlobalInfo.MainWindow.WindowState = WindowState.Minimized; })),
                new Service("【MENU】CUSTOMER_SERVICE", () => Forward("ShowCustomerServiceProducts", null)),
                // The options menu's update check (the page lists what it answered).
                new Service("【MENU】CHECK_UPDATE", () => IoC.Get<Implements.IUpgradeService>().CheckUpdateForFramework()),
                // The options menu's suggestion form.
                new Service("【MENU】SUGGESTIONS", () => GlobalInfo.WindowManager.ShowWindowAsync(new Message.NewSuggestViewModel())));
        }

        /// <summary>
        /// Activates the section of an AppType or local DataType, given alone or first in an
        /// argument list, and returns it (null when there is none).
        /// </summary>
        IApp ShowSection(object param)
        {
            var first = param is object[] args && args.Length > 0 ? args[0] : param;
            AppType? appType = first is AppType type ? type : first is DataType dataType ? (AppType)((int)dataType + 100) : null;
            var section = Items.OfType<IApp>().FirstOrDefault(s => s.AppType == appType);
            if (section != null)
                _ = ActivateItemAsync(section);
            return section;
        }

        /// <summary>
        /// Activates the section of an AppType (first argument), or else the online section of the
        /// SearchResInfo's resource type (second argument), and refreshes it with that search.
        /// </summary>
        Result SelectSection(object param)
        {
            var args = param as object[] ?? new[] { param };
            var info = args.Length > 1 ? args[1] as SearchResInfo : null;
            var section = ShowSection(args[0]);
            if (section == null && info != null)
            {
                var online = new[] { AppType.OnlineModel, AppType.OnlineSU, AppType.OnlineMt, AppType.OnlineImg, AppType.OnlineLight2, AppType.OnlineLight };
                var match = Items.OfType<IApp>().FirstOrDefault(s => online.Contains(s.AppType) && (info.res_type == DataType.All || DataTypeOf(s.AppType) == info.res_type));
                section = match == null ? null : ShowSection(match.AppType);
                // A search over all types is handed on as one of that section's type.
                if (match != null && info.res_type == DataType.All)
                    info.res_type = DataTypeOf(match.AppType);
            }
            if (section is ScreenEx screen && info != null)
                RefreshWhenLoaded(screen, info);
            return new Result(section != null, section, null);
        }

        /// <summary>
        /// Activates the section of an AppType or local DataType (first argument) and hands it
        /// the search given (else a new one of that DataType) with the page type given.
        /// </summary>
        Result SetLocalPage(object param)
        {
            var args = param as object[] ?? new[] { param };
            var section = ShowSection(args[0]);
            var info = args.OfType<SearchResInfo>().FirstOrDefault();
            if (args.Length > 1 && args[1] is LocalPageType pageType)
            {
                info ??= new SearchResInfo(args[0] is DataType dataType ? dataType : DataTypeOf((AppType)args[0]));
                info.LocalPageType = pageType;
            }
            if (section is ScreenEx screen && info != null)
                RefreshWhenLoaded(screen, info);
            return new Result(section != null, section, null);
        }

        /// <summary>
        /// Hands the section its search once its view has loaded: a section shown for the first time
        /// gets its view from ShellView and starts (OnViewLoaded) only when that view loads.
        /// </summary>
        static void RefreshWhenLoaded(ScreenEx screen, SearchResInfo info)
        {
            EventHandler<ViewAttachedEventArgs> attached = null;
            attached = (s, e) => { screen.ViewAttached -= attached; PlatformProvider.Current.ExecuteOnFirstLoad(e.View, _ => screen.ActivateViewRefreshData(info)); };
            Execute.OnUIThread(() =>
            {
                if (screen.GetView() is object view)
                    attached(screen, new ViewAttachedEventArgs { View = view });
                else
                    screen.ViewAttached += attached;
            });
        }

        Result Dispatch(object[] args)
        {
            switch (args?[0] as string)
            {
                case "ShowSet":
                    _ = GlobalInfo.WindowManager.ShowDialogAsync(args[1], null, args[2] as IDictionary<string, object>);
                    return new Result(true, args[1], null);
                case "ShowSeatChange":
                    return Forward("ShowRecharge", Tuple.Create(RechargeTypeEnum.Common, RechargePageEnum.Normal));
                default:
                    return new Result(false, null, "Dispatcher");
            }
        }

        Result Forward(string name, object param)
        {
            return GlobalInfo.Service.IsExist(name) ? GlobalInfo.Service.Invoke(name, param) : new Result(false, null, name);
        }

        /// <summary>
        /// Opens the options menu.
        /// </summary>
        public Task ShowOptions()
        {
            return GlobalInfo.WindowManager.ShowWindowAsync(new MenuViewModel());
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            GlobalInfo.MainWindow = view as Window;
            Services.LykOperateReceiver.Attach(view as Window);
        }
    }
}
