namespace PortableStorage
{
    /// <summary>
    /// Storage initialization options
    /// </summary>
    public class StorageOptions
    {
    }
}
