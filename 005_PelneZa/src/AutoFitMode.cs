/*
 * Defines three fit modes; None is zero and the default value.
 */
namespace PelneZa
{
    /// <summary>
    /// 自动适应模式
    /// </summary>
    public enum AutoFitMode
    {
        None = 0,

        Extent = 1,

        Fill = 2,
    }
}
