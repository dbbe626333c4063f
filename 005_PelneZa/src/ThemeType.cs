namespace PelneZa
{
    /// <summary>
    /// 皮肤颜色
    /// </summary>
    public enum ThemeType
    {
        Blue,
        Green,
        Red,
        Yellow
    }
}
