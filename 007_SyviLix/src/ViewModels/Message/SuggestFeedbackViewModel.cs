using Caliburn.Micro;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 建议反馈
    /// </summary>
    public class SuggestFeedbackViewModel : Screen
    {
    }
}
