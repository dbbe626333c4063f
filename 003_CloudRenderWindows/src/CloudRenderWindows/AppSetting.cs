using System;

namespace CloudRenderWindows
{
    /// <summary>
    /// 本机的渲染节点设置：节点号为本机名
    /// </summary>
    public class AppSetting
    {
        public static AppSetting Instance { get; } = new AppSetting();

        public string NodeId => Environment.MachineName;
    }
}
