/*
 * Holds process-wide static state that any caller can read and change (process id, version, open
 * type, wait limits), plus helpers that work under a per-user folder in local application data.
 * GetTempDir and Log both build their paths on DataPath. GetTempDir reports its failures through
 * Log. Log never lets an exception escape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using SoldaLix.Utils;

namespace SoldaLix
{
    public abstract class GlobalInfo
    {

        /// <summary>
        /// The path ends with a separator so names can be appended directly, as GetTempDir does
        /// with "Temp".
        /// </summary>
        public static string DataPath => $"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}{Path.DirectorySeparatorChar}BravotiaMax{Path.DirectorySeparatorChar}";


        public static string LykProcessName => "SyviLix";


        public static IntPtr MaxIntPtr { get; set; } = IntPtr.Zero;
        /// <summary>
        /// 进程的pid
        /// </summary>
        public static string CurProcessId { get; set; }
        /// <summary>
        /// 当前操作的max版本
        /// </summary>
        public static Enums.MaxVersion MaxVersion { get; set; }

        /// <summary>
        /// 启动进程的方式 0.默认启动方式 1.nb进程启动，后面参数要带上nbmax.exe同级目录的mac
        /// </summary>
        public static int OpenType { get; set; } = 0;
        /// <summary>
        /// 是企业版还是普通版
        /// </summary>
        public static bool IsEnterprise { get; set; } = false;

        /// <summary>
        /// 最短等待时间
        /// </summary>
        public static TimeSpan WaitMaxShortTime { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// 操作等待时间
        /// </summary>
        public static TimeSpan WaitMaxLongTime { get; set; } = TimeSpan.FromSeconds(60);
        /// <summary>
        /// 长等待
        /// </summary>
        public static TimeSpan WaitMaxLongLongTime { get; set; } = TimeSpan.FromSeconds(600);

        /// <summary>
        /// 提示框标题
        /// </summary>
        public static string TipText => "提示";

        /// <summary>
        /// 与客户端交换结果的临时文件名（每次启动一个）
        /// </summary>
        public static string TempFileName { get; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// 获取临时文件夹
        /// </summary>
        public static string GetTempDir()
        {
            string tempDir = "";
            try
            {

                tempDir = DataPath + "Temp";
                // CreateDirectory also creates a missing BravotiaMax parent, so calling this once
                // also makes the folder that the log file needs.
                if (Directory.Exists(tempDir) == false)
                {
                    Directory.CreateDirectory(tempDir);
                }

            }
            catch (Exception e)
            {
                // On failure the composed path is still returned and may not exist, so callers
                // cannot assume the folder is there.
                Log("获取缓存路径失败", e);
            }

            return tempDir;
        }

        private static string LogFileName { get => "MaxClient.log"; }
        private static string LogFile { get => $"{DataPath}{LogFileName}"; }

        public static void Log(string msg, Exception e = null)
        {
            try
            {
                List<string> logList = new List<string>();
                // One timestamped header per call; when an exception is given, its message and
                // stack trace follow as separate entries.
                logList.Add($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")} {msg}{Environment.NewLine}");
                if (e != null)
                {
                    logList.Add($"{e.Message}{Environment.NewLine}");
                    logList.Add($"{e.StackTrace}{Environment.NewLine}");
                }
                // Each entry already ends with a newline and AppendAllLines adds another, so every
                // logged item is followed by a blank line. This throws if the BravotiaMax folder
                // does not exist, because nothing here creates it.
                File.AppendAllLines(LogFile, logList, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                try
                {
                    // The fallback puts everything on one desktop line, including the original
                    // exception and the write failure as text.
                    File.AppendAllText(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + Path.DirectorySeparatorChar + "ObreNiaClient.log", $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")} {msg} {e}{ex}{Environment.NewLine}", Encoding.UTF8);
                }
                catch (Exception exx)
                {
                    // At this point only debug output remains, which keeps Log from throwing.
                    Debug.WriteLine($"{exx}");
                }
            }
        }

        /// <summary>
        /// 清空日志
        /// </summary>
        public static void ClearLog()
        {
            // The log is deleted rather than truncated; the next Log call creates it again, since
            // AppendAllLines creates a missing file.
            FileHelper.DeleteFile(LogFile);
        }


        /// <summary>
        /// 文件目录不允许含有特定字符
        /// </summary>
        public static string GetValidPath(string path)
        {
            string split = path;
            // Colon is not in this set, so "C:\a?b" becomes "C:_a_b".
            var WinForbidChar = @"/\*?""<>|".ToCharArray();
            for (int i = 0; i < WinForbidChar.Length; i++)
            {
                char c = WinForbidChar[i];
                if (split.IndexOf(c) != -1)
                    split = split.Replace(c, '_');
            }
            return split;
        }
    }
}
