/*
 * Builds a command line for the rar.exe in the application's base directory, runs it hidden with
 * its streams redirected, and reports success from its exit code. The password and archive path
 * are escaped for the Windows argument parser and wrapped in double quotes. The file list goes in
 * unchanged, so the caller must quote any paths that contain spaces.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace CloudRenderWindows.Util
{
    public class CmdRar
    {
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="filesPath">需要压缩的文件列表，如果文件带空格，最好用双引号把每个文件路径括住，每个文件路径用空格隔开</param>
        /// <param name="rarPathName">压缩包路径</param>
        /// <param name="IsCover">是否覆盖现有压缩文件</param>
        /// <param name="PassWord">压缩文件加密的密码，如果不需要加密，则传递空字符串</param>
        /// <returns></returns>
        public static bool CondenseRarOrZip(string filesPath, string rarPathName, bool IsCover, string PassWord)
        {

            bool flag = false;
            Process p = new Process();
            try
            {
                p.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rar.exe");
                p.StartInfo.CreateNoWindow = true;

                // A null or empty password is left as it is, because the branches below then leave
                // out the -p switch entirely.
                string safePassWord = string.IsNullOrEmpty(PassWord)
                    ? PassWord
                    : Regex.Replace(Regex.Replace(PassWord, "(\\\\*)\"", "$1$1\\\""), "(\\\\+)$", "$1$1");

                string quotedRarPathName = QuoteArgument(rarPathName);

                string cmd = "";
                // -o+ overwrites an existing archive, -p sets the password and -m5 selects the
                // best compression. The "--" ends the switches, so an archive name that begins
                // with '-' is still read as a file name.
                if (!string.IsNullOrEmpty(PassWord) & IsCover)//带加密命令并覆盖
                {
                    cmd = string.Format("a -o+ \"-p{0}\"  -m5  -- {1} {2} ", safePassWord, quotedRarPathName, filesPath);
                }
                else if (!string.IsNullOrEmpty(PassWord) && !IsCover)
                {
                    //带加密命令
                    cmd = string.Format("a \"-p{0}\" -m5 -- {1} {2} ", safePassWord, quotedRarPathName, filesPath);
                }
                else if (string.IsNullOrEmpty(PassWord) & IsCover)
                {
                    //不带加密命令并覆盖
                    cmd = string.Format("a -o+  -m5  -- {0} {1} ", quotedRarPathName, filesPath);
                }
                else
                {
                    cmd = string.Format("a -- {0} {1}", quotedRarPathName, filesPath);
                }
                p.StartInfo.Arguments = cmd;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;

                p.OutputDataReceived += new DataReceivedEventHandler((sender, e) =>
                {//输出rar的标准输出信息
                    if (!string.IsNullOrEmpty(e.Data))
                    {
                        Debug.WriteLine("rar output info\r\n:" + e.Data);
                    }
                });

                p.Start();

                // Both pipes are read asynchronously so that rar cannot block on a full buffer
                // before WaitForExit returns. Error lines have no handler, so they are drained and
                // dropped.
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                p.WaitForExit();

                // Only exit code 0 counts as success.
                if (p.ExitCode == 0)//压缩成功
                {
                    p.Close();
                    flag = true;
                }
                else
                {
                    p.Close();
                    flag = false;
                }
            }
            catch (Exception)
            {
                p.Close();
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Doubles the backslashes in front of a quote, escapes the quote itself, and doubles
        /// trailing backslashes. For example, C:\out\ becomes "C:\out\\" and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            string escaped = Regex.Replace(Regex.Replace(value ?? string.Empty, "(\\\\*)\"", "$1$1\\\""), "(\\\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }
    }
}
