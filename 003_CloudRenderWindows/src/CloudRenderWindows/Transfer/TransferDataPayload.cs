namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// Request for the transfer credentials of one task (Api.AutoUniSceneTransferData).
    /// </summary>
    public class TransferDataPayload
    {
        public TransferDataPayload(long projectId, long taskId)
        {
            ProjectId = projectId;
            TaskId = taskId;
        }

        public long ProjectId { get; }
        public long TaskId { get; }
    }
}
