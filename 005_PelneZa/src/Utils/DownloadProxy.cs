/*
 * Acts as a static front for one shared DownloadOperation. The static constructor creates the
 * download list and subscribes handlers to the operation's completion, state, error, log, verify
 * and decompress events. InitializingResourceDownloads fills in a resource's file name and temp
 * save path, then starts it on that operation. ExceptionTranslation turns an exception into a code
 * string.
 */
using PelneZa.Models;
using PelneZa.Models.DataBase;
using PelneZa.Options.ViewModels;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace PelneZa.Utils
{
    public partial class DownloadProxy
    {

        /// <summary>
        /// Shared by every caller, so all downloads started here raise their events into the
        /// handlers subscribed below.
        /// </summary>
        static DownloadManagement.DownloadOperation _operation = new DownloadManagement.DownloadOperation();

        public static List<ResDto> DownloadingLst { get; set; }
        static DownloadManagement.Edition _Edition;
        public static DownloadManagement.Edition Edition { get => _Edition; set => _Edition = value; }
        /// <summary>
        /// A static constructor runs once before the class is first used, so each handler is
        /// subscribed exactly once per process.
        /// </summary>
        static DownloadProxy()
        {
            DownloadingLst = new List<ResDto>();
            _operation.downloadComplete += _operation_DownloadComplete;
            _operation.downloadStateUpdated += _operation_DownloadStateUpdated;
            _operation.downloadError += _operation_DownloadError;
            _operation.downloadLog += _operation_DownloadLog;
            _operation.doVerify += _operation_doVerify;
            _operation.doDecompress += _operation_doDecompress;

        }
        #region 下载器初始化默认事件回调
        /// <summary>
        /// 资源初始化资源
        /// </summary>
        /// <param name="res">资源</param>
        /// <param name="url">服务器下载连接</param>
        public static void InitializingResourceDownloads(ResDto res, string url, bool Enterprice = false)
        {
            // The name must be stored on res before the call below, which reads res.fileName.
            res.fileName = GetDownloadFileName(res, url, Enterprice);
            // Each resource gets its own folder named by KuId, for example KuId 42 gives
            // DownTempPath\42; resources sharing a KuId share a folder.
            res.savePath = $"{ApplicationDictionary.DownTempPath}\\{res.KuId}";
            // KuId also serves as the download id that the event handlers later receive.
            _operation.InitializingResourceDownloads(res.KuId, url, res.savePath, res.fileName);
        }

        private static void _operation_DownloadComplete(object id)
        {

        }

        private static void _operation_DownloadStateUpdated(int id, DownloadManagement.State state)
        {

        }
        private static void _operation_doVerify(int id, object obj)
        {

        }
        private static void _operation_doDecompress(int id, object obj)
        {

        }
        private static void _operation_DownloadError(int id, object error, object er, object e)
        {

        }
        private static void _operation_DownloadLog(int id, object log)
        {
        }
        #endregion
        /// <summary>
        /// 异常翻译
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static string ExceptionTranslation(Exception e)
        {
            // A null exception gives ProxyErrCode0; any non-null exception, of any type, gives
            // ProxyErrCode9999.
            if (e == null)
                return "ProxyErrCode0";
            return "ProxyErrCode9999";
        }

        public static bool DecompressionModel(string rarFile)
        {
            return true;
        }
        /// <summary>
        /// 预处理文件解压引擎
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public static async void PrecastFile(ResDto res, bool Enterprice)
        {
        }
    }
}
