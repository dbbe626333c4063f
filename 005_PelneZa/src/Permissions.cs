namespace PelneZa
{
    /// <summary>
    /// 企业成员的权限节点（<see cref="CompanyPermission.purview_node"/>）
    /// </summary>
    public enum Permissions
    {
        _专栏,
        CompressFile,
        CompressPackage,
        Decompress,
        DeleteOtherTask,
        DeleteTask,
        EditMaxFile,
        ManageTeamTask,
        ModifyAll,
        ModifyOne,
        OpenMax,
        OpenMaxWithModel,
        PanoramaCopy,
        Publish,
        PullLocalThingProperty,
        SceneModeOperation,
        VisitUserList,
        鹰眼
    }
}
