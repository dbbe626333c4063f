namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// An entry of a message list (MyDynamicsViewModel.Messages).
    /// </summary>
    public interface IChildCards
    {
    }
}
