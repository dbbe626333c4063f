// Stand-in for the scene-transfer SDK that the 3x "AliDownload"/"CosDownload" paths call (the SDK and
// its service are unknown): it transfers nothing and reports that the download did not complete.
using System.Threading;
using System.Threading.Tasks;

namespace CloudRenderWindows.Transfer
{
    public static class UniSceneTransfer
    {
        public static Task<bool> Download(CancellationTokenSource tokenSource, TransferData data, string localFilePath)
        {
            return Task.FromResult(false);
        }
    }
}
