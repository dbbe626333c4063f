using CloudRenderWindows.Enum;

namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// 上传进度回调：状态、任务号、速度（或说明）、进度
    /// </summary>
    public delegate void CallBackTransmitMsg(Render1Status status, long taskId, string speed, string progress);

    /// <summary>
    /// 下载进度回调：状态、任务号、速度（或说明）、进度
    /// </summary>
    public delegate void CallBackTransmitDownloadMsg(Render1Status status, long taskId, string speed, string progress);
}
