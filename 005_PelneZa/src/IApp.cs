/*
 * Exposes a readable and writable AppType on any implementing object.
 */
namespace PelneZa
{
    public interface IApp
    {
        AppType AppType { get; set; }
    }
}
