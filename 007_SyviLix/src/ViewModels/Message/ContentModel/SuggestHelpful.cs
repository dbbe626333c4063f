namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 建议反馈的“有用”评价
    /// </summary>
    public enum SuggestHelpful
    {
    }
}
