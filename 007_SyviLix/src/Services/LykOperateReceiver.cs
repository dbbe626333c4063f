using Newtonsoft.Json.Linq;
using PelneZa;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

[assembly: InternalsVisibleTo("SyviLix.Tests")]

namespace SyviLix.Services
{
    /// <summary>
    /// The client's side of 013 SoldaLix's <c>LiuYunKuUtil.SendLykOperate</c>. SoldaLix sends WM_COPYDATA to this
    /// process's main window: dwData is the operation code, lpData is Base64 (of the system code page's bytes, as
    /// SoldaLix's Base64Util) of the JSON parameters, which carry ResultFilePath, or else of the result-file path
    /// itself. The answer is one line in that file: "True"/"False", a number, Base64 of the content, or "fail".
    /// </summary>
    public static class LykOperateReceiver
    {
        /// <summary>
        /// The operation codes, numbered as 013's <c>SoldaLix.Enums.LykOperate</c>.
        /// </summary>
        internal enum LykOperate
        {
            IsLogin = 1,
            GetClassifyList,
            GetResSaveDir,
            SaveInfoToDb,
            AddNewClassify,
            IsEnterprise,
            GetStyleList
        }

        /// <summary>
        /// Hooks the window's messages (at once, or when its handle is made).
        /// </summary>
        public static void Attach(Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
                window.SourceInitialized += (s, e) => HwndSource.FromHwnd(new WindowInteropHelper(window).Handle).AddHook(WndProc);
            else
                HwndSource.FromHwnd(handle).AddHook(WndProc);
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != Win32Api.SoldaLixMsg)
                return IntPtr.Zero;
            var data = Win32Api.GetMessageFast(lParam);
            var code = (LykOperate)(int)data.dwData;
            if (!Enum.IsDefined(typeof(LykOperate), code))
                return IntPtr.Zero;
            handled = true;
            try
            {
                Receive(code, data.lpData);
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"SoldaLix 请求 {code} 处理失败", e);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Makes the result file empty at once (SoldaLix stops waiting when the file is missing and waits while it
        /// is empty), then writes the answer line from a worker thread, so the window's thread is never blocked.
        /// </summary>
        internal static Task Receive(LykOperate code, string payload)
        {
            var text = Recover(payload);
            var hasParams = code == LykOperate.GetClassifyList || code == LykOperate.SaveInfoToDb || code == LykOperate.AddNewClassify;
            var param = hasParams ? JObject.Parse(text) : null;
            var resultFile = hasParams ? (string)param.GetValue("ResultFilePath", StringComparison.OrdinalIgnoreCase) : text;
            File.WriteAllText(resultFile, "");
            return Task.Run(() => Answer(code, text, param)).ContinueWith(t =>
            {
                if (t.IsFaulted)
                    GlobalInfo.Log.Error($"SoldaLix 请求 {code} 处理失败", t.Exception);
                var line = t.Status == TaskStatus.RanToCompletion ? t.Result
                    : code == LykOperate.AddNewClassify ? "-1"
                    : code == LykOperate.GetClassifyList || code == LykOperate.GetResSaveDir || code == LykOperate.GetStyleList ? "fail"
                    : false.ToString();
                // SoldaLix deletes the file when it stops waiting; a late answer is dropped.
                if (File.Exists(resultFile))
                    File.WriteAllText(resultFile, line);
            });
        }

        private static async Task<string> Answer(LykOperate code, string text, JObject param)
        {
            switch (code)
            {
                case LykOperate.IsLogin:
                    return (!string.IsNullOrEmpty(GlobalInfo.UserToken)).ToString();
                case LykOperate.IsEnterprise:
                    return GlobalInfo.IsEnterprise.ToString();
                case LykOperate.GetResSaveDir:
                    // SoldaLix empties the folder it is given, so each export gets its own folder in the local
                    // resource folder.
                    return Transform(Path.Combine(GlobalData.DefaultDownloadPath, DateTime.Now.ToString("yyyyMMddHHmmssfff")));
                case LykOperate.GetClassifyList:
                    {
                        // 006 answers (DataType, id, name, parent id) tuples; SoldaLix reads TreeNode's names.
                        var result = GlobalInfo.Service.Invoke("MyAdd.GetAllClassify", (int)param["dataType"]);
                        var list = JArray.FromObject(result.Data).Select(t => new { DataType = t["Item1"], Id = t["Item2"], Name = t["Item3"], ParentId = t["Item4"] });
                        return Transform(JsonHelper.JsonSerializer(list));
                    }
                case LykOperate.AddNewClassify:
                    {
                        // A root folder comes with parent id -1, which 006 takes as no parent.
                        var classify = new { DataType = (int)param["dataType"], Name = (string)param["name"], Level = (int)param["parentId"] };
                        var result = GlobalInfo.Service.Invoke("MyAdd.AddClassify", classify);
                        return result.IsOk ? result.Data.ToString() : "-1";
                    }
                case LykOperate.SaveInfoToDb:
                    {
                        // 006's tool import (MainViewModel.GetUrl) takes SoldaLix's JSON as it is.
                        var result = GlobalInfo.Service.Invoke("MyAdd.SaveInfoToDb", text);
                        return (result?.IsOk == true).ToString();
                    }
                case LykOperate.GetStyleList:
                    {
                        // The style list the online filter shows; SoldaLix reads ComBoxItemInfo's names.
                        var styles = await LykApi.GetDownloadApi().GetStyleList(false);
                        if (styles == null)
                            return "fail";
                        return Transform(JsonHelper.JsonSerializer(styles.Select(s => new { Id = s.ID, Name = s.Name, Value = s.Name })));
                    }
                default:
                    return "fail";
            }
        }

        private static string Transform(string text) => Convert.ToBase64String(Encoding.Default.GetBytes(text));

        private static string Recover(string base64) => Encoding.Default.GetString(Convert.FromBase64String(base64));
    }
}
