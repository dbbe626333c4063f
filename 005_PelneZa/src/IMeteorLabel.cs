namespace PelneZa
{
    /// <summary>
    /// 主界面标签页（模块）的排序与固定
    /// </summary>
    public interface IMeteorLabel
    {
        int Sequence { get; set; }

        bool IsPinned { get; set; }

        bool CannotPin { get; set; }
    }
}
