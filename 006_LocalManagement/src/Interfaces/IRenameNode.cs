using System;

namespace LocalManagement.Interfaces
{
    /// <summary>
    /// 可重命名的节点（分类树、标签、渲染器）：重命名框结束时把新名称交给 EndRename
    /// </summary>
    public interface IRenameNode
    {
        string Name { get; }

        bool IsRename { get; set; }

        Action<string> EndRename { get; }
    }
}
