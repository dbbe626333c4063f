using System.Collections.Generic;
using LocalManagement.Enums;

namespace LocalManagement.Models;

/// <summary>
/// 注册资源路径模型
/// </summary>
public class RendererPath
{
    /// <summary>
    /// 用于当资源是多路径时创建目录时的编号
    /// </summary>
    public int Number { get; set; }
    /// <summary>
    /// 渲染器Id
    /// </summary>
    public string RendererId { get; set; }
    /// <summary>
    /// 是否是多目录
    /// </summary>
    public bool IsMultiPath { get; set; }
    /// <summary>
    /// 最终压缩文件后缀名
    /// </summary>
    public string CompressExt { get; set; }
    /// <summary>
    /// 最大存储版本数量(最大可显示列表)
    /// </summary>
    public string MaxVersions { get; set; }
    /// <summary>
    /// 路径集合
    /// </summary>
    public List<string> Paths { get; set; }

    public StructType StructType { get; set; }

    /// <summary>
    /// The "--" placeholder maps to "." and any other value, null included, is returned unchanged.
    /// </summary>
    public string GetCompressExt()
    {
        if (CompressExt == "--")
        {
            return ".";
        }
        return CompressExt;
    }
}
