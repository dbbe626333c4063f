using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// Plain stand-in for the companion desktop client that lists share folders: that client is not
    /// here, so every command gets no answer (null) and the callers take their HTTP fallback.
    /// </summary>
    public class CmdHelper
    {
        public static CmdHelper UWPCmd { get; } = new CmdHelper();

        public Task<DownloadFileListResult> ConnectClientAsync(string command, object param)
        {
            PelneZa.GlobalInfo.Log.Info($"[cmd] {command}: no client");
            return Task.FromResult<DownloadFileListResult>(null);
        }
    }
}
