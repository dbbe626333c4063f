using System.ComponentModel;

namespace LocalManagement.Enums
{
    /// <summary>
    /// How a renderer path of a resource is stored.
    /// </summary>
    public enum StructType
    {
        [Description("空")]
        Empty,
        [Description("文件夹")]
        Folder,
        [Description("压缩包")]
        CompressPackage,
        [Description("文件夹和压缩包")]
        FolderAndCompressPackage,
        [Description("压缩包和多渲染器")]
        CompressPackageAndMultiRenderer,
    }
}
