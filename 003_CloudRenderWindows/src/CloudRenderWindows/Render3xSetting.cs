namespace CloudRenderWindows
{
    /// <summary>
    /// 3x 费用查询的列表设置：UseIndex 打开时按 Index 指定的列表查询
    /// </summary>
    public class Render3xSetting
    {
        public static bool UseIndex { get; set; }

        public static Render3xSetting Instance { get; } = new Render3xSetting();

        public int Index { get; set; }
    }
}
