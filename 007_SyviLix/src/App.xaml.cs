/*
 * Sets the client language, hooks three unhandled-exception sources to handlers that only write
 * the exception message to the log, and initializes the AppBootstrapper, all from the App
 * constructor. The stack trace is never logged, only the message text.
 */
using Caliburn.Micro;
using PelneZa;
using SyviLix.SharedCore;
using System;
using System.Diagnostics;
using System.Net.Cache;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;

namespace SyviLix
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private bool isStarted;

        /// <summary>
        /// Read once from GlobalInfo when App is constructed, so every handler writes through this
        /// same logger.
        /// </summary>
        private readonly IMgLog log = GlobalInfo.Log;

        public App()
        {
            // The client's texts are in Chinese: that is its language.
            LanguageManager.Instance.ChangedLanguage(PelneZa.Language.Chinese);
            InitializeApp();
        }

        private void InitializeApp()
        {
            // Covers exceptions on the UI dispatcher, on any thread of the app domain, and in
            // faulted tasks whose exception was never observed.
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // The bootstrapper hooks Startup and Exit, so it is created before the program starts.
            new AppBootstrapper().Initialize();
        }

        void App_Startup(object sender, StartupEventArgs e)
        {
            isStarted = true;
        }

        //全局异常监控!
        void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            var errMsg = e.Exception.Message;
            log.Trace($"前台异常:{errMsg}");
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exceptionObject = e.ExceptionObject;
            // ExceptionObject is typed as object, so a thrown value that is not an Exception is
            // not logged.
            if (exceptionObject is Exception)
            {
                log.Trace($"CurrentDomain_UnhandledException:{((Exception)exceptionObject).Message}");
            }
        }

        void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // The message is read on the raising thread; only the logging call moves to a
            // thread-pool task.
            var error = e.Exception.Message;

            Task.Run(() =>
            {
                log.Trace($"后台异常:{error}");
            });


        }


        void OnMessageReceived(object sender, string e)
        {
        }
    }
}
