namespace PortableStorage.Providers
{
    /// <summary>
    /// Provider that a <see cref="Storage"/> works over
    /// </summary>
    public interface IStorageProvider
    {
    }
}
