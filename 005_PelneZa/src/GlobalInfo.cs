/*
 * Holds the client's process-wide static state: the socket helper, the logged-in user and token,
 * company and permission data, the software mode, lazily created service objects, UI handles, task
 * schedulers and storage paths. Setting UserInfo decrypts its password, and setting UserToken logs
 * the socket in with UserInfo's user id, so UserInfo has to be assigned before UserToken.
 * SetSoftwareMode fixes Mode, which IsEnterprise, IsOffline and IsHaveCompanyPermission then read.
 * The path properties read ProgramStartupInfo, so it must be set before any of them is used.
 */
using KuWebHelper;
using PelneZa.Models;
using PelneZa.Models.Api;
using PelneZa.ViewModels.UserViewModels;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using PelneZa.Views;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace PelneZa
{
    /// <summary>
    /// 全局信息
    /// </summary>
    public class GlobalInfo
    {

        /// <summary>
        /// Created when the class is first used. The setter only swaps the reference, so code
        /// holding the old helper keeps using it.
        /// </summary>
        private static SocketHelper socketHelper = new SocketHelper();
        /// <summary>
        /// Socket连接辅助类
        /// </summary>
        public static SocketHelper SocketHelper
        {
            get => socketHelper;
            set
            {
                socketHelper = value;
            }
        }

        private static UserViewModel userInfo;
        /// <summary>
        /// 用户信息
        /// </summary>
        public static UserViewModel UserInfo
        {
            get => userInfo; set
            {
                // The password is replaced with its decrypted, trimmed form before storing.
                // Assigning an object whose password was already decrypted runs the decryption
                // again. A null value or an empty password is stored as it is.
                if (value != null && !string.IsNullOrEmpty(value.password))
                {
                    //因为密码到这里面都是加密的所以需要先解密我这里
                    value.password = MyHelper.DecryptFromBase64(value.password).Trim();
                }
                userInfo = value;
            }
        }

        private static string userToken;
        /// <summary>
        /// 用户标识Token
        /// </summary>
        public static string UserToken
        {
            get => userToken;
            set
            {
                // The token is stored before the socket login, so it stays set even if Login
                // throws. UserInfo must already be non-null here, or reading userId fails.
                userToken = value;

                SocketHelper.Login(UserInfo.userId, value);
            }
        }

        /// <summary>
        /// 已登录用户的数据（登录或刷新账户数据时设置）
        /// </summary>
        public static SigninData SigninData { get; set; }

        /// <summary>
        /// 公司信息
        /// </summary>
        public static CompanyInfo CompanyInfo { get; set; }

        /// <summary>
        /// 公司所有成员的权限及个性定制
        /// </summary>
        public static CompanyPermission CompanyPermission { get; set; }

        /// <summary>
        /// 软件模式
        /// </summary>
        private static SoftwareMode Mode { get; set; }

        /// <summary>
        /// 软件模式
        /// </summary>
        public static SoftwareMode SoftwareMode => Mode;

        /// <summary>
        /// 是否为企业版
        /// </summary>
        public static bool IsEnterprise
        {
            get
            {
                // Offline counts as enterprise too, so offline mode goes through the company
                // permission checks in IsHaveCompanyPermission. Mode and SoftwareMode read the
                // same value.
                return Mode == SoftwareMode.Enterprise || SoftwareMode == SoftwareMode.Offline;
            }
        }

        /// <summary>
        /// 是否是离线
        /// </summary>
        public static bool IsOffline => Mode == SoftwareMode.Offline;

        /// <summary>
        /// [单例]日志类
        /// </summary>
        public static IMgLog Log => _log ?? (_log = new MgLog());
        /// <summary>
        /// The logger is created on the first read of Log and kept for later reads. Web, Service,
        /// Dialog, Context and Config below follow the same pattern.
        /// </summary>
        private static IMgLog _log;

        /// <summary>
        /// [单例]Web处理类
        /// </summary>
        public static ApiClient Web => _web ?? (_web = new ApiClient());
        private static ApiClient _web;

        /// <summary>
        /// [单例]权限服务
        /// </summary>
        public static IMgService Service => service ?? (service = new MgService());
        private static MgService service;

        /// <summary>
        /// [单例]对话框
        /// </summary>
        public static IMgDialog Dialog => dialog ?? (dialog = new MgDialog());
        private static MgDialog dialog;

        /// <summary>
        /// [单例]上下文对象
        /// </summary>
        public static IMgContext Context => context ?? (context = new MgContext());
        private static MgContext context;

        /// <summary>
        /// [单例]配置文件对象
        /// </summary>
        public static IMgConfig Config => config ?? (config = new MgConfig());
        private static MgConfig config;

        /// <summary>
        /// [单例]提示消息
        /// </summary>
        public static IMgTip Tip { get => tip ?? (tip = new MgTip()); set => tip = value; }
        /// <summary>
        /// Unlike the other singletons, Tip can be replaced. Assigning null makes the next read
        /// create a fresh MgTip.
        /// </summary>
        private static IMgTip tip;

        private static IEventAggregator aggregator;
        /// <summary>
        /// 消息总线
        /// </summary>
        public static IEventAggregator Aggregator
        {
            get => aggregator;
            set
            {
                // Only the first non-null assignment takes effect. Once a bus is held, later
                // assignments are logged as errors and ignored, so subscribers keep the original
                // bus. WindowManager below follows the same rule.
                if (aggregator == null)
                {
                    aggregator = value;
                }
                else
                    Log.Error("消息总线被多次更改");
            }
        }

        private static IWindowManager windowManager;
        /// <summary>
        /// 自定义弹窗
        /// </summary>
        public static IWindowManager WindowManager
        {
            get => windowManager;
            set
            {
                if (windowManager == null)
                {
                    windowManager = value;
                }
                else
                    Log.Error("自定义弹窗对象被多次更改");
            }
        }

        /// <summary>
        /// 主窗体
        /// </summary>
        public static Window MainWindow { get => UiHolder.MainWindow; set => UiHolder.MainWindow = value; }

        /// <summary>
        /// 界面对象放在这里，GlobalInfo 本身只在用到它们时才需要 WPF（Mono 下的测试可用 GlobalInfo.Web/Log）
        /// </summary>
        private static class UiHolder
        {
            public static Window MainWindow;
        }

        /// <summary>
        /// 启动参数(来自白板)
        /// </summary>
        public static ProgramStartupInfo ProgramStartupInfo { get; set; }

        /// <summary>
        /// 本地管理缓存
        /// </summary>
        public static Dictionary<string, object> LocalManagementCache { get; set; }

        /// <summary>
        /// 任务调度
        /// </summary>
        public static global::Utils.TaskSchedulerEx _taskEx = new global::Utils.TaskSchedulerEx(5, 50);

        /// <summary>
        /// 在线图片任务调度
        /// </summary>
        public static global::Utils.TaskSchedulerEx _taskExOnLineImage = new global::Utils.TaskSchedulerEx(5, 50);

        /// <summary>
        /// 收藏图片任务调度
        /// </summary>
        public static global::Utils.TaskSchedulerEx _taskExCollectImage = new global::Utils.TaskSchedulerEx(5, 50);

        /// <summary>
        /// 框架版本
        /// </summary>
        public static FrameworkData FrameworVersion { get; set; }

        /// <summary>
        /// 插件版本
        /// </summary>
        public static List<PluginData> PluginsVersion { get; set; }

        /// <summary>
        /// 配置文件路径
        /// </summary>
        public static string LYKConfigPath;

        /// <summary>
        /// 客户端选项路径
        /// </summary>
        public static string ClientOptionsPath;

        /// <summary>
        /// 框架版本文件路径
        /// </summary>
        public static string FrameworkVersionPath;

        /// <summary>
        /// 插件版本文件路径
        /// </summary>
        public static string PluginsVersionsVersionPath;

        /// <summary>
        /// 项目数据储存路径  LYK/Helper.exe所在目录  新增:除远程桌面以外所有的缓存都放具体项目下，远程桌面存在当前目录
        /// </summary>
        public static string DataPath
        {
            get
            {
                // ProgramStartupInfo must be set before this is read. Remote desktop launches use
                // the working directory plus "\项目". Other launches append "LYKProject" straight
                // onto CacheBasePath with no separator, so "D:\Cache\" gives
                // "D:\Cache\LYKProject". GreenShieldFlagPath and SigninInfoPath build their paths
                // the same way.
                if (ProgramStartupInfo.LaunchMethod == LaunchMethod.RemoteDesktop)
                    return Directory.GetCurrentDirectory() + @"\项目";
                else
                    return ProgramStartupInfo.CacheBasePath + @"LYKProject";
            }
        }
        /// <summary>
        /// LYK/helper.exe.config
        /// </summary>
        public static XmlConfigUtil WinConfig { get; }

        /// <summary>
        /// 绿盾是否开启  true为开启 false为关闭
        /// </summary>
        public static string GreenShieldFlagPath => ProgramStartupInfo.CacheBasePath + @"LYK\greenShieldFlag";

        /// <summary>
        /// 学生登入信息路径保存到本地文件中
        /// </summary>
        public static string SigninInfoPath => ProgramStartupInfo.CacheBasePath + @"LYK\signin_info.txt";
        /// <summary>
        /// 路径管理类
        /// </summary>
        public static LykPath Path { get; } = new LykPath();

        /// <summary>
        /// URL管理类
        /// </summary>
        public static LykUrl Url { get; } = new LykUrl();

        #region 全局的函数

        /// <summary>
        /// 设置软件模式
        /// </summary>
        /// <param name="isEnterprise">是否为企业版</param>
        /// <param name="isOffline">离线模式</param>
        public static void SetSoftwareMode(bool? isEnterprise = null, bool? isOffline = null)
        {
            // Mode is reset to Personal on every call, so omitted or false arguments give
            // Personal. Enterprise is checked first and wins: (true, true) gives Enterprise and
            // (null, true) gives Offline.
            Mode = SoftwareMode.Personal;
            if (isEnterprise.HasValue && isEnterprise.Value)
                Mode = SoftwareMode.Enterprise;
            else if (isOffline.HasValue && isOffline.Value)
                Mode = SoftwareMode.Offline;
        }

        /// <summary>
        /// 待缓存URl，底层为带缓存
        /// </summary>
        /// <param name="url">将要加缓存限制的URL</param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string GetCacheImageUrl(string url, string separator = "?")
        {
            // Appends time=<current minute> in "yyyy-MM-dd HH:mm" form. The same URL requested
            // within one minute gives the same string, so it can be cached, and the string changes
            // in the next minute. Pass "&" as separator when the URL already has a query.
            url = string.Format("{0}{1}{2}={3}",
                url, separator, "time", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));

            return url;
        }

        /// <summary>
        /// 是否拥有权限
        /// </summary>
        /// <param name="permissions">权限</param>
        /// <param name="isShowDialog">是否显示弹窗</param>
        /// <param name="isNeedTip">需要判空，默认为true</param>
        /// <returns>是否拥有权限</returns>
        public static bool IsHaveCompanyPermission(Permissions permissions, bool isShowDialog = false, bool isNeedTip = true)
        {
            // 个人版没有企业权限的限制
            if (!IsEnterprise)
                return true;
            // The property is read once into a local, and every later check in this call uses that
            // same object.
            var companyPermission = CompanyPermission;
            if (companyPermission == null)
            {
                // With no permission data loaded the answer is false, and only a log warning is
                // written, never the dialog tip. isNeedTip only silences that warning.
                if (isNeedTip)
                    Log.Warn("企业权限尚未获取");
                return false;
            }
            // A root role passes every permission without looking at purview_node.
            if (companyPermission.is_root_role == 1)
                return true;
            // Otherwise the permission must appear in purview_node. A null node array counts as
            // having no permissions.
            var has = companyPermission.purview_node != null && System.Array.IndexOf(companyPermission.purview_node, permissions) >= 0;
            // The centre tip is shown only when access is denied and isShowDialog is set.
            if (!has && isShowDialog)
                Tip.ShowCenterTip("没有此操作的权限");
            return has;
        }

        /// <summary>
        /// 弹窗询问是否
        /// </summary>
        /// <param name="context">内容</param>
        /// <param name="title">标题</param>
        /// <returns>是否</returns>
        public static async Task<bool> MsgConfirm(string context, string title)
        {
            // The answer defaults to true when the dialog result or its Data is null. A non-bool
            // Data makes the cast throw. The method awaits nothing, so it finishes synchronously.
            bool ck = true;
            var data = Dialog.ShowDialog(new ConfirmViewModel { Content = context, DisplayName = title })?.Data;
            if (data != null)
                ck = (bool)data;
            return ck;
        }

        #endregion
    }
}
