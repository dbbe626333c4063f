/*
 * Holds one renderer type entry as a plain settable record: an integer Id, a Key/Value pair, a
 * SimpleName and a system flag.
 */
namespace LocalManagement.Models;

/// <summary>
/// 渲染器类型项
/// </summary>
public class RendererTypeInfo
{
    public RendererTypeInfo()
    {
    }

    /// <summary>
    /// Sets every property except IsSystemRenderer, which stays false until assigned.
    /// </summary>
    public RendererTypeInfo(int id, string key, string value, string simpleName)
    {
        Id = id;
        Key = key;
        Value = value;
        SimpleName = simpleName;
    }

    public string Key { get; set; }
    public string Value { get; set; }
    public int Id { get; set; }
    /// <summary>
    /// 通用的名称,此值与UnityToResTypeInfo类型无关
    /// </summary>
    public string SimpleName { get; set; }

    public bool IsSystemRenderer { get; set; }
}
