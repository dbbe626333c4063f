namespace LocalManagement.Enums
{
    /// <summary>
    /// Values of LocalResBase.OperateType the old-inspiration sync writes: 0 is a local resource and
    /// 1 an uploaded one (as LocalResBase documents); Delete marks an old record already moved into
    /// the new inspiration library, which the sync then leaves alone (value chosen: 2).
    /// </summary>
    public enum LocalResOperateType
    {
        Delete = 2,
    }
}
