namespace LocalManagement
{
    /// <summary>
    /// Row state in the enterprise library: Normal and Ignore rows are live, Delete rows are not.
    /// </summary>
    public enum DataStatusEnum
    {
        Normal = 0,
        Delete = 1,
        Ignore = 2,
    }
}
