namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// A card in a message's content.
    /// </summary>
    public interface ICard
    {
    }
}
