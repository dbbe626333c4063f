using PelneZa;

namespace SyviLix.Messages
{
    /// <summary>
    /// 切换外部面板：交给外壳按面板类型名注册的服务
    /// </summary>
    public class PanelManager
    {
        public void SwitchPanel(Panels panels)
        {
            GlobalInfo.Service.Invoke(panels.type.ToString(), panels);
        }
    }
}
