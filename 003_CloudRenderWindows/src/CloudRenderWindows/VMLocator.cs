namespace CloudRenderWindows
{
    /// <summary>
    /// 视图模型定位：模块里没有要恢复的其它选择，选项卡由调用方随后设置
    /// </summary>
    public class VMLocator
    {
        public static VMLocator Instance { get; } = new VMLocator();

        public void Default()
        {
        }
    }
}
