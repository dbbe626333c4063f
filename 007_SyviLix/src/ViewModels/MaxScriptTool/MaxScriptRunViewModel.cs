using PelneZa;
using SyviLix.Models.MaxScriptTool;

namespace SyviLix.ViewModels.MaxScriptTool
{
    /// <summary>
    /// 已购买脚本的运行窗口
    /// </summary>
    public class MaxScriptRunViewModel : ScreenEx
    {
        public MaxScriptRunViewModel(MaxScriptToolMsg toolInfo)
        {
            ToolInfo = toolInfo;
        }

        public MaxScriptToolMsg ToolInfo { get; }
    }
}
