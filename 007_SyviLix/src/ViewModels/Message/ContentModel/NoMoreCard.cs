/*
 * An ICard that declares no members of its own.
 */
namespace SyviLix.ViewModels.Message.ContentModel
{
    public class NoMoreCard:ICard
    {
    }
}
