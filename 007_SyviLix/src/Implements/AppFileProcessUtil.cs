using System.Threading.Tasks;

namespace SyviLix.Implements
{
    public static class AppFileProcessUtil
    {
        /// <summary>
        /// 用 cmd 执行命令，等待结束，返回其输出
        /// </summary>
        public static Task<string> CmdOpen(string command)
        {
            return Task.Run(() =>
            {
                var info = new System.Diagnostics.ProcessStartInfo("cmd.exe", "/c " + command)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true
                };
                using (var process = System.Diagnostics.Process.Start(info))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return output;
                }
            });
        }
    }
}
